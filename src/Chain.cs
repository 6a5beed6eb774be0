/*
 * Describes one necklace chain: a cubic Bezier path that beads sit on, usable ratio limits along
 * it, an optional 2D safe-zone collider, and how decorations attach, by anchor or by rail. It also
 * swaps the chain sprite's material while keeping its texture, and draws gizmos at the ratio
 * limits when preview is on.
 */
using UnityEngine;

public class Chain : MonoBehaviour
{
	public enum eDecorationType
    {
        SnapToAnchor = 0,
        SnapToRail = 1,
    }
    
    public enum eAlignment
    {
        LEFT_OR_TOP = 0,
        MIDDLE = 1,
        RIGHT_OR_BOTTOM = 2
    }

	private const float MIN_RATIO = 0f;
	private const float MAX_RATIO = 1f;
	private const float BEAD_SPEED_MODIFIER = 1f;
	public const string MATERIAL_PATH = "Materials/Chains/{0}";

	public CubicBezier m_Bezier = null;
	public Collider2D m_SafeZone = null;
	/// <summary>
	/// The ratio limits are fractions of curve length from 0 to 1; OnDrawGizmos draws them as
	/// yellow spheres through PositionOnBezier.
	/// </summary>
	public float m_MinRatio = MIN_RATIO;
	public float m_MaxRatio = MAX_RATIO;

	public BudgeSprite m_ChainSprite = null;
	public string m_Id;

	public Transform m_DecorationAnchorPoint = null;
	public CubicBezier m_DecorationRailBezier = null;

	public eDecorationType m_DecorationType;

    public eAlignment m_Alignment = eAlignment.MIDDLE;

    public float m_BeadSpeedModifier = BEAD_SPEED_MODIFIER;

	void OnDestroy()
	{
		m_Bezier = null;
		m_SafeZone = null;
		m_ChainSprite = null;
	}

	void OnDrawGizmos()
	{
		if (m_Bezier != null && m_Bezier.m_ShowPreview)
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawSphere(m_Bezier.PositionOnBezier(m_MinRatio), 5f);
			Gizmos.DrawSphere(m_Bezier.PositionOnBezier(m_MaxRatio), 5f);
		}
	}

	public void BuildBezier()
	{
		m_Bezier.BuildBezier();
	}

	public bool IsInSafeZone(Vector2 position)
	{
		// Without a safe zone, every position counts as outside it.
		return (m_SafeZone != null) ? m_SafeZone.OverlapPoint(position) : false;
	}

    public void SetChainMaterial(string materialId)
    {
        Texture prevTexture = m_ChainSprite.renderer.material.mainTexture;

		// Loads the material from Resources/Materials/Chains/<materialId> and puts the previous
		// main texture back on it, so only the shader settings change.
		m_ChainSprite.renderer.material = Resources.Load(string.Format(MATERIAL_PATH, materialId)) as Material;
        m_ChainSprite.renderer.material.mainTexture = prevTexture;
    }
}
