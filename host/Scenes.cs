// The placeholder scenes and prefabs that the game loads, built in code and registered with Resources: only the
// objects, components and field values that the game's code looks up or binds; blank art (sizes only).
// One world unit is one screen pixel, the origin at the centre of the 768 x 1024 screen.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	//*************//
	// Build
	//*************//
	#region Build

	private const float AUDIO_CLIP_LENGTH = 2f;

	public static void Build()
	{
		Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
		Resources.Fallback = path =>
		{
			if (!path.StartsWith("Audio/"))
			{
				return null;
			}
			if (!clips.ContainsKey(path))
			{
				clips[path] = new AudioClip(path.Substring(path.LastIndexOf('/') + 1), AUDIO_CLIP_LENGTH);
			}
			return clips[path];
		};
		Engine.AssetMode = true;
		try
		{
			BuildMenus();
			BuildActivities();
			BuildPhotos();
		}
		finally
		{
			Engine.AssetMode = false;
		}
	}

	static partial void BuildMenus();
	static partial void BuildActivities();
	static partial void BuildPhotos();

	#endregion

	//*************//
	// Builders
	//*************//
	#region Builders

	// A new object under parent (or a root), at a local position.
	public static GameObject Go(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// A component with its serialized fields set by name (public or [SerializeField], base classes included).
	public static T Add<T>(GameObject go, params object[] fieldsAndValues) where T : Component
	{
		T component = go.GetComponent<T>() ?? go.AddComponent<T>();
		Set(component, fieldsAndValues);
		return component;
	}

	public static void Set(object target, params object[] fieldsAndValues)
	{
		for (int i = 0; i + 1 < fieldsAndValues.Length; i += 2)
		{
			Field(target.GetType(), (string)fieldsAndValues[i]).SetValue(target, fieldsAndValues[i + 1]);
		}
	}

	private static FieldInfo Field(Type type, string name)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (field != null)
			{
				return field;
			}
		}
		throw new ArgumentException(type.Name + " has no field " + name);
	}

	// A touchable box of that size (a quad renderer and a box collider).
	public static BoxCollider Box(GameObject go, float width, float height)
	{
		go.AddComponent<Renderer>();
		BoxCollider collider = go.AddComponent<BoxCollider>();
		collider.size = new Vector3(width, height, 1f);
		return collider;
	}

	// A button of type T: a box with a sprite.
	public static T Button<T>(string name, GameObject parent, float x, float y, float size = 80f) where T : UIButton
	{
		GameObject go = Go(name, parent, x, y);
		Box(go, size, size);
		return Add<T>(go);
	}

	// A prefab registered under its Resources path.
	public static GameObject Prefab(string path, GameObject go)
	{
		Resources.Register(path, go);
		return go;
	}

	#endregion
}
