/*
 * Shows a Texture2D on this object's renderer, scaling and positioning the object so the picture
 * fits or fills a reference BoxCollider, and can copy back the part of that texture lying inside
 * the same box. SetTexture runs Init lazily, resizes from the texture's aspect ratio and the two
 * colliders' world bounds, frees the old texture and assigns the new one. GetTexture reverses the
 * mapping, turning world-size differences into pixel offsets for a centred crop. Both depend on
 * the collider cached by Init.
 */
using UnityEngine;

public class PictureContainer : MonoBehaviour {

    public BoxCollider m_BoundingBox;
    
    public Material m_CameraTextureMaterial;
    
    public CameraCaptureMask m_CameraCaptureMask;
    
    /// <summary>
    /// When false, Start collapses the object to zero scale; the next SetTexture call rescales it
    /// and so makes it visible again.
    /// </summary>
    public bool m_DisplayOnStart = true;
    
    private BoxCollider m_PictureContainerCollider;
    
    /// <summary>
    /// Set on Init's first run even if the collider is missing, so the lookup and the warning
    /// happen only once.
    /// </summary>
    private bool m_IsInitialized;

    /// <summary>
    /// Selects a 90 degree z rotation in SetTexture and swaps which bounding box axis is compared
    /// with each collider axis for non-camera pictures.
    /// </summary>
    public bool m_IsPortrait;
    
    // Use this for initialization
    void Start () 
    {   
        Init();
        
        if(!m_DisplayOnStart)
        {  
            transform.localScale = Vector3.zero;
        }
    }
    
    void OnDestroy()
    {
        m_BoundingBox = null;
        m_PictureContainerCollider = null;
    }
    
    /// <summary>
    /// Camera pictures are scaled to cover the bounding box, others to fit inside it; the scale
    /// step is skipped when either collider is missing.
    /// </summary>
    public void SetTexture(Texture2D texture, bool fromCamera = false, bool deletePreviousTexture = true) 
    {
        // Reset orientation
        if(!m_IsPortrait)
        {
            transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            transform.localEulerAngles = new Vector3(0, 0, 90);
        }
        
        Init();
        
        if(m_BoundingBox && m_PictureContainerCollider)
        {
            float picWidth = texture.width;
            float picHeight = texture.height;
            
            float picWHRatio = picWidth / picHeight;
            
            transform.position = m_BoundingBox.transform.position;
            
            // We first scale the picture ignoring the bounding box dimensions
            transform.localScale = new Vector3(picWHRatio, 1f, 1f);
            
            float boundingBoxWidth = m_BoundingBox.bounds.size.x;
            float boundingBoxHeight = m_BoundingBox.bounds.size.y;
            
            // The container is rotated 90 degrees here, so its world-aligned bounds are transposed
            // relative to the box.
            if(m_IsPortrait && !fromCamera)
            {
                boundingBoxWidth = m_BoundingBox.bounds.size.y;
                boundingBoxHeight = m_BoundingBox.bounds.size.x;
            }
            
            // We check the difference in width and height between the boundingbox and the base picture
            float ratioWidth = (m_PictureContainerCollider.bounds.size.x - boundingBoxWidth) / m_PictureContainerCollider.bounds.size.x;
            float ratioHeight = (m_PictureContainerCollider.bounds.size.y - boundingBoxHeight) / m_PictureContainerCollider.bounds.size.y;
            
            // Each ratio is the fraction by which a collider axis exceeds the box, so 1 minus it
            // is box size over collider size. With a 2x1 collider and a 1x1 box, the ratios are
            // 0.5 and 0: fit gives 0.5, so the picture becomes 1x0.5, while cover gives 1 and
            // keeps it at 2x1.
            float newRatio;
            
            if(fromCamera)
            {
                newRatio = 1f - Mathf.Min(ratioWidth, ratioHeight);
            }
            else
            {
                newRatio = 1f - Mathf.Max(ratioWidth, ratioHeight);
            }

            // We apply the ratio to downscale the picture container until it fits the bounding box
            Vector3 localScale = transform.localScale;
            localScale.x *= newRatio;
            localScale.y *= newRatio;                
            transform.localScale = localScale;

            if(m_CameraCaptureMask != null)
            {
                // Retiling follows every rescale so the mask matches the new size.
                m_CameraCaptureMask.ApplyTiling();
            }
        }
        
        // Destroy the current texture... if texture is unused, clean it        
        if(renderer.material != null && renderer.material.mainTexture != null && deletePreviousTexture)
        {
            // The old texture is destroyed at once and unused assets are unloaded; pass
            // deletePreviousTexture false if that texture is still used elsewhere.
            DestroyImmediate(renderer.material.mainTexture);
            renderer.material.mainTexture = null;
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        
        // Assign custom material to photo container if required
        if(m_CameraTextureMaterial)
        {
            // The current material instance is destroyed before the shared camera material
            // replaces it.
            Destroy(renderer.material);
            renderer.material = m_CameraTextureMaterial;
        }

        // Assign the texture to the main texture
        renderer.material.mainTexture = texture;
            
        // Non-camera pictures end with zero rotation, so in portrait the rotation only affected
        // the scale computed above.
        if(!fromCamera)
        {
            transform.localEulerAngles = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Returns a new RGB24 texture without mipmaps, cropped to the bounding box when one is set, or
    /// null without a renderer.
    /// </summary>
    public Texture2D GetTexture() 
    {
        Texture2D texture;
        Color[] pixels;
            
        if(renderer)
        {
            int width = renderer.material.mainTexture.width;
            int height = renderer.material.mainTexture.height;
        
            // A 1000-pixel-wide texture on a 2-unit collider with a 1-unit box gives offset
            // (1-0.5)*1000/2 = 250 and mask width 500, so columns 250 to 749.
            if(m_BoundingBox)
            {
                // We find the offset distance between the parent and the child by checking the 2 extents added
                // (divided by the width or height for calculating)
                float offsetWidth = (m_PictureContainerCollider.bounds.extents.x - m_BoundingBox.bounds.extents.x) 
                    * width / m_PictureContainerCollider.bounds.size.x;
                
                if(offsetWidth < 0)
                {
                    offsetWidth = 0f;
                }
                
                float offsetHeight = (m_PictureContainerCollider.bounds.extents.y - m_BoundingBox.bounds.extents.y) 
                    * height / m_PictureContainerCollider.bounds.size.y;
                
                if(offsetHeight < 0)
                {
                    offsetHeight = 0f;
                }       
                
                // We divide the bounding box dimensions by the parent's dimenions, and use the offsets to crop
                float maskWidth = m_BoundingBox.bounds.size.x * width / m_PictureContainerCollider.bounds.size.x;
                // Negative offsets and masks larger than the texture are clamped so the crop stays
                // inside it.
                if(maskWidth > width)
                {
                    maskWidth = width;
                }
                
                float maskHeight = m_BoundingBox.bounds.size.y * height / m_PictureContainerCollider.bounds.size.y;
                if(maskHeight > height)
                {
                    maskHeight = height;
                }
                
                texture = new Texture2D((int)maskWidth, (int)maskHeight, TextureFormat.RGB24, false);
                // GetPixels requires the main texture to be a readable Texture2D.
                pixels = ((renderer.material.mainTexture as Texture2D).GetPixels((int)offsetWidth, (int)(offsetHeight), 
                    (int)maskWidth, (int)maskHeight));
            }
            else
            {
                texture = new Texture2D(width, height, TextureFormat.RGB24, false);
                pixels = ((renderer.material.mainTexture as Texture2D).GetPixels(0, 0, width, height));
            }
        }
        else
        {
            pixels = null;
            texture = null;
        }
            
        if(texture != null)
        {
            texture.SetPixels(pixels);
            texture.Apply(false);
        }

        return texture;
    }
    
    private void Init()
    {
        if(!m_IsInitialized)
        {
            m_PictureContainerCollider = GetComponent<BoxCollider>();
            
            if(!m_PictureContainerCollider || !m_BoundingBox)
            {
                Debug.LogWarning("PictureContainer : You should specify a bounding box and/or assign a collider to the gameObject to ensure everything is scaled right");
            }
            
            m_IsInitialized = true;
        }
    }
}
