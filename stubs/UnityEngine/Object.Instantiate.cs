// Stand-in for UnityEngine.Object.Instantiate (Unity 4 API). A GameObject (or a component's GameObject) is cloned
// with its whole hierarchy: each component is a fresh instance (its field initializers run) that gets the serialized
// fields of the original (public or [SerializeField], not [NonSerialized]/readonly, of a type Unity serializes; every
// field of the engine's own components), references into the cloned hierarchy pointing at the clones. Awake runs on
// the active clones once the whole clone is built. Other objects (textures, materials...) are copied.
// As in Unity, a serialized list, array or [Serializable] class field of a new component or a clone is never null.
#pragma warning disable SYSLIB0050 // NonSerialized and Serializable are what Unity reads too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		private const BindingFlags DECLARED_FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private const int MAX_DEPTH = 7;
		private static Dictionary<Type, FieldInfo[]> m_SerializedFields = new Dictionary<Type, FieldInfo[]>();

		public static Object Instantiate(Object original)
		{
			return Clone(original);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Clone(original);
		}

		private static Object Clone(Object original)
		{
			if (IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (source == null)
			{
				Object copy = original is ICloneable ? (Object)((ICloneable)original).Clone() : original.CopyFields();
				copy.m_InstanceID = ++m_LastInstanceID;
				copy.m_Destroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> sources = new List<Component>();
			GameObject clone = GameObject.CloneTree(source, null, map, sources);
			clone.name = source.name + "(Clone)";
			foreach (Component component in sources)
			{
				CopySerializedFields(component, map[component], map);
			}
			Transform t = clone.transform;
			t.m_LocalPosition = source.transform.position;
			t.m_LocalRotation = source.transform.rotation;
			clone.FinishClone();
			return map[original];
		}

		// A plain copy of a non-scene object: its collections are copied, the objects it points at are shared.
		private Object CopyFields()
		{
			Object copy = (Object)MemberwiseClone();
			for (Type type = GetType(); type != typeof(Object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(DECLARED_FIELDS))
				{
					object value = field.GetValue(copy);
					if (value is Array)
					{
						field.SetValue(copy, ((Array)value).Clone());
					}
					else if (value is ICollection && value.GetType().IsGenericType)
					{
						field.SetValue(copy, Activator.CreateInstance(value.GetType(), value));
					}
				}
			}
			return copy;
		}

		//*************//
		// Serialized fields
		//*************//
		#region Serialized fields
		private static void CopySerializedFields(object source, object target, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo field in SerializedFields(source.GetType()))
			{
				field.SetValue(target, CopyValue(field.GetValue(source), map, 0));
			}
			FillSerializedFields(target, 0);
		}

		// As Unity's serializer does, a serialized list, array or [Serializable] class is never left null.
		internal static void FillSerializedFields(object target, int depth)
		{
			foreach (FieldInfo field in SerializedFields(target.GetType()))
			{
				Type type = field.FieldType;
				bool custom = !type.IsValueType && !type.IsArray && !type.IsGenericType && type != typeof(string)
					&& !typeof(Object).IsAssignableFrom(type) && type.Assembly != typeof(Object).Assembly && IsSerializable(type);
				object value = field.GetValue(target);
				if (value == null && type.IsArray)
				{
					field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
				}
				else if (value == null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				{
					field.SetValue(target, Activator.CreateInstance(type));
				}
				else if (custom && depth < MAX_DEPTH)
				{
					value = value ?? NewInstance(type);
					FillSerializedFields(value, depth + 1);
					field.SetValue(target, value);
				}
			}
		}

		private static object NewInstance(Type type)
		{
			return type.GetConstructor(DECLARED_FIELDS & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
		}

		private static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] fields;
			if (!m_SerializedFields.TryGetValue(type, out fields))
			{
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				{
					bool engine = t.Assembly == typeof(Object).Assembly;
					foreach (FieldInfo field in t.GetFields(DECLARED_FIELDS))
					{
						if ((field.Attributes & FieldAttributes.NotSerialized) != 0 || field.IsInitOnly)
						{
							continue;
						}
						if (engine || ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && IsSerializable(field.FieldType)))
						{
							list.Add(field);
						}
					}
				}
				fields = list.ToArray();
				m_SerializedFields[type] = fields;
			}
			return fields;
		}

		// The field types Unity serializes.
		private static bool IsSerializable(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
			{
				return true;
			}
			if (type.IsArray)
			{
				return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
			}
			if (type.IsGenericType)
			{
				return type.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(type.GetGenericArguments()[0]);
			}
			if (type.IsValueType && type.Assembly == typeof(Object).Assembly)
			{
				return true;
			}
			return (type.Attributes & TypeAttributes.Serializable) != 0 && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type)
				&& type.Assembly != typeof(object).Assembly && type.Assembly != typeof(Object).Assembly;
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
			{
				return value;
			}
			if (value is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)value, out mapped) ? mapped : value;
			}
			Type type = value.GetType();
			if (value is Array)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					copy.SetValue(CopyValue(source.GetValue(i), map, depth), i);
				}
				return copy;
			}
			if (value is IDictionary)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					copy[CopyValue(entry.Key, map, depth)] = CopyValue(entry.Value, map, depth);
				}
				return copy;
			}
			if (value is IList)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					copy.Add(CopyValue(item, map, depth));
				}
				return copy;
			}
			if (type.Assembly == typeof(Object).Assembly || !IsSerializable(type) || depth >= MAX_DEPTH)
			{
				return value;
			}
			object result = type.IsValueType ? value : NewInstance(type);
			foreach (FieldInfo field in SerializedFields(type))
			{
				field.SetValue(result, CopyValue(field.GetValue(value), map, depth + 1));
			}
			return result;
		}
		#endregion
	}
}
