// Stand-in for UnityEngine.Material and UnityEngine.Shader (Unity 4 API): a material keeps its shader and the
// property values set on it (colours, floats, textures and their scale/offset); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		private static Dictionary<string, Shader> m_Shaders = new Dictionary<string, Shader>();

		private Shader() { }

		// The shader of that name (the same object each time).
		public static Shader Find(string name)
		{
			Shader shader;
			if (!m_Shaders.TryGetValue(name, out shader))
			{
				shader = new Shader();
				shader.name = name;
				m_Shaders[name] = shader;
			}
			return shader;
		}
	}

	public class Material : Object, System.ICloneable
	{
		//*************//
		// Variables
		//*************//
		#region Variables
		private const string COLOR = "_Color";
		private const string MAIN_TEXTURE = "_MainTex";
		private const string SCALE = "/Scale";
		private const string OFFSET = "/Offset";

		private Shader m_Shader;
		private Dictionary<string, object> m_Properties = new Dictionary<string, object>();
		#endregion

		public Material(Shader shader) { m_Shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			m_Shader = source.m_Shader;
			m_Properties = new Dictionary<string, object>(source.m_Properties);
		}

		// Object.Instantiate of a material: a copy.
		public object Clone() { return new Material(this); }

		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
		public Color color { get { return GetColor(COLOR); } set { SetColor(COLOR, value); } }
		public Texture mainTexture { get { return GetTexture(MAIN_TEXTURE); } set { SetTexture(MAIN_TEXTURE, value); } }

		// Every material here has a colour and a main texture, as the game's sprite shaders do.
		public bool HasProperty(string propertyName) { return propertyName == COLOR || propertyName == MAIN_TEXTURE || m_Properties.ContainsKey(propertyName); }

		public void SetColor(string propertyName, Color color) { m_Properties[propertyName] = color; }
		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetFloat(string propertyName, float value) { m_Properties[propertyName] = value; }
		public void SetTexture(string propertyName, Texture texture) { m_Properties[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetTextureScale(string propertyName, Vector2 scale) { m_Properties[propertyName + SCALE] = scale; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Properties[propertyName + OFFSET] = offset; }

		private T Get<T>(string key, T defaultValue)
		{
			object value;
			return m_Properties.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}
	}
}
