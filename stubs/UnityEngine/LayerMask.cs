// Stand-in for UnityEngine.LayerMask (Unity 4 API): the project's named layers.
namespace UnityEngine
{
	public struct LayerMask
	{
		private static readonly string[] LAYERS = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "GUI", "RenderJewelry" };

		// The layer of that name, -1 when there is none.
		public static int NameToLayer(string layerName)
		{
			return layerName == null ? -1 : System.Array.IndexOf(LAYERS, layerName);
		}
	}
}
