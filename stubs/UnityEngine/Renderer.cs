// Stand-in for UnityEngine.Renderer, MeshRenderer, LineRenderer and TextMesh (Unity 4 API). Nothing is drawn. A renderer is a
// unit quad: its bounds are that quad placed by its transform. Its `material` is its own copy of the shared
// material, made the first time it is asked for, as in Unity.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private bool m_Enabled = true;
		private Material m_SharedMaterial;
		[NonSerialized] private bool m_OwnMaterial;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		public Material sharedMaterial
		{
			get { return m_SharedMaterial; }
			set
			{
				m_SharedMaterial = value;
				m_OwnMaterial = false;
			}
		}

		public Material material
		{
			get
			{
				if (m_SharedMaterial != null && !m_OwnMaterial)
				{
					string sharedName = m_SharedMaterial.name;
					m_SharedMaterial = Instantiate(m_SharedMaterial);
					m_SharedMaterial.name = sharedName + " (Instance)";
					m_OwnMaterial = true;
				}
				return m_SharedMaterial;
			}
			set { sharedMaterial = value; }
		}

		// Empty on an inactive object.
		public Bounds bounds
		{
			get { return gameObject.activeInHierarchy ? transform.WorldBounds(Vector3.zero, new Vector3(1f, 1f, 0f)) : new Bounds(Vector3.zero, Vector3.zero); }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		private bool m_UseWorldSpace = true;
		private Vector3[] m_Positions = new Vector3[0];

		public bool useWorldSpace { get { return m_UseWorldSpace; } set { m_UseWorldSpace = value; } }

		public void SetVertexCount(int count)
		{
			Array.Resize(ref m_Positions, count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index >= 0 && index < m_Positions.Length)
			{
				m_Positions[index] = position;
			}
		}
	}

	public class TextMesh : Component
	{
		private string m_Text = string.Empty;

		public string text { get { return m_Text; } set { m_Text = value; } }
	}
}
