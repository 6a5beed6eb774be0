using UnityEngine;

// A sprite drawn by the renderer of its object (a quad): the atlas it comes from and the name of the sprite shown.
[RequireComponent(typeof(Renderer))]
public class BudgeSprite : MonoBehaviour
{
	//*************//
	// Variables
	//*************//
	#region Variables
	public BudgeSpriteAtlasData m_AtlasData;
	public string m_SpriteName = string.Empty;

	public BudgeSpriteAtlasData AtlasData
	{
		get { return m_AtlasData; }
	}
	#endregion

	//*************//
	// Public
	//*************//
	#region Public
	public void SwitchSprite(string spriteName)
	{
		m_SpriteName = spriteName;
	}

	public void SwitchCollectionAndSprite(BudgeSpriteAtlasData atlasData, string spriteName)
	{
		m_AtlasData = atlasData;
		m_SpriteName = spriteName;
	}
	#endregion
}
