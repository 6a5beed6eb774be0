/*
 * Adds a bead that shows a texture assigned at runtime. SetTexture sizes the texture renderer and
 * both box colliders to the texture's pixel dimensions, which makes Width and Height follow the
 * image. Clone extends the base copy with the creation index and the overlay reference.
 */
using UnityEngine;
using TelraTia.DataPersistence;

public class CustomBead : Bead
{
	public Renderer m_CustomTextureRenderer;
	public BudgeSprite m_IconOutline;

	public string m_BeadColour;
	public string m_IconColour;

    public BudgeSpriteAtlasData m_IconSpriteAtlas2;

	protected int m_CreationItemIndex;

	protected GameObject m_Overlay;

    
	public int CreationItemIndex
	{
		get { return m_CreationItemIndex; }
		set { m_CreationItemIndex = value; 
		}
	}

	public GameObject Overlay
	{
		get { return m_Overlay; }
		set { m_Overlay = value; }
	}

	public override void Clone(ref Bead newBead)
	{		
		base.Clone(ref newBead);

		CustomBead customClone = newBead as CustomBead;

		if(null != customClone)
		{
			customClone.CreationItemIndex = CreationItemIndex;
			// The copy shares the same overlay GameObject reference; no new overlay is made.
			customClone.m_Overlay = m_Overlay;
		}
	}
    
    public void SetTexture(Texture2D texture)
    {
        if(null != m_CustomTextureRenderer && null != m_CustomTextureRenderer.material)
        {
            m_CustomTextureRenderer.material.mainTexture = texture;
            // After the texture is assigned, the renderer receives a new copy of its material that
            // carries this texture.
            m_CustomTextureRenderer.material = Instantiate(m_CustomTextureRenderer.material) as Material;
            
            // Scale equals the pixel size, so a 64x32 texture gives a scale of (64,32,1).
            m_CustomTextureRenderer.gameObject.transform.localScale = new Vector3(texture.width, texture.height, 1);
            
            m_BeadNecklaceCollider.size = new Vector3(texture.width, texture.height, 1);
            // Also resizes the BoxCollider on the bead object itself, which may be the same
            // component as m_BeadNecklaceCollider.
            gameObject.GetComponent<BoxCollider>().size = m_BeadNecklaceCollider.size;
        }
    }
}
