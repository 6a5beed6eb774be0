/*
 * Crops and centres the named texture on this object's material so that its local scale fits
 * inside an image of m_ImageWidth by m_ImageHeight.
 */
using UnityEngine;

/// <summary>
/// Image capture mask.
/// </summary>
public class CameraCaptureMask : MonoBehaviour
{
	public float m_ImageWidth;
	public float m_ImageHeight;
	public string m_TexturePropertyName = "_MainTex";

	/// <summary>
	/// Applies camera capture mask tiling.
	/// </summary>
	public void ApplyTiling()
	{
		if (!string.IsNullOrEmpty(m_TexturePropertyName))
		{
			Vector2 tiling = Vector2.one;
			tiling.y = transform.localScale.y / m_ImageHeight;
			tiling.x = transform.localScale.x / m_ImageWidth;
			Vector2 offset = Vector3.zero;
			// Centres the crop. For example, localScale.x 2 with width 4 gives tiling 0.5 and
			// offset 0.25, which shows the middle half.
			offset.y = (tiling.y - 1) / -2;
			offset.x = (tiling.x - 1) / -2;
			if (renderer.material != null)
			{
				renderer.material.SetTextureScale(m_TexturePropertyName, tiling);
				renderer.material.SetTextureOffset(m_TexturePropertyName, offset);
			}
		}
	}
}
