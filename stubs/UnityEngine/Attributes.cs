// Stand-in for the UnityEngine attributes the game's scripts carry (Unity 4 API). SerializeField marks a field that
// Object.Instantiate copies; RequireComponent makes AddComponent add the required component first.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type;

		public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string name) { }
	}
}
