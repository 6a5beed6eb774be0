/*
 * Keeps an ordered, capped list of saved creation items whose list position matches the index used
 * in their file names on disk, and renders snapshots of a jewelry object. Subclasses call Load
 * once with a folder to pick up items saved earlier, and AddToGallery to append new ones. Removing
 * an item deletes its files, and ReorderItems then renumbers the remaining items, renaming their
 * files so that indexes stay contiguous from 0. RenderItemEndOfFrame is a standalone coroutine
 * that hands a thumbnail and an optional full-size texture back through a callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class BaseCreationItemManager
{
	#region Constants
	private const int DEFAULT_NB_ITEMS = 25;
	#endregion Constants
	
	protected BaseCreationItemManager() { }
	
	/// <summary>
	/// Once ReorderItems has run, each item's position in this list equals its ItemIndex.
	/// </summary>
	protected List<CreationItemData> m_CreationItemData = new List<CreationItemData>();
	#region Public
	public IList<CreationItemData> CreationItems {
		get {
			// Returns a read-only wrapper over the live list, so callers see later adds and
			// removals but cannot change the list.
			return this.m_CreationItemData.AsReadOnly();
		}
	}
	
	/// <summary>
	/// This is the cap that AddToGallery and Load apply, and subclasses may override it.
	/// </summary>
	public virtual int GetNbTotalItems() {
		return DEFAULT_NB_ITEMS;
	}
	
	public bool RemoveFromGallery(int itemIndex) {
		// An index at or past Count skips removal but still reorders and returns true, while a
		// negative index passes this test and makes the list indexer throw.
		if (itemIndex < this.m_CreationItemData.Count) {
			m_CreationItemData[itemIndex].CleanItem();
			m_CreationItemData[itemIndex].DeleteItem();
			m_CreationItemData[itemIndex] = null;
			m_CreationItemData.RemoveAt(itemIndex);
		}
		// Renumbers the items after the removed one, which renames their files: removing index 0
		// of 3 moves items 1 and 2 to indexes 0 and 1.
		ReorderItems();
		return true;
	}
	
	public CreationItemData GetGalleryItem(int itemIndex) {
		if (itemIndex < this.m_CreationItemData.Count) {
			return m_CreationItemData[itemIndex];
		}
		return null;
	}
	
	public void CleanGallery() {
		// Frees only in-memory textures, so items stay in the list with their files on disk, and
		// Thumbnail and FullResolution reload them on next access.
		foreach (CreationItemData item in this.m_CreationItemData) {
			if (item != null) {
				item.CleanItem();
			}
		}
	}

    public delegate void RenderCallback(Texture2D thumbnail, Texture2D fullRes);
    public struct RenderParameters
    {
        public GameObject m_ObjectToRender;
        //FullRes Render.
        public Vector3 m_FullResCameraPosition;
        public int m_FullResObjectWidth;
        public int m_FullResObjectHeight;
        //Thumbnail Render.
        public Vector3 m_ThumbnailCameraPosition;
        public int m_ThumbnailObjectWidth;
        public int m_ThumbnailObjectHeight;
        //Render config
        public bool m_DoFullResRender;
        public int m_FullResWidth;
        public int m_FullResHeight;
        public int m_ThumbnailWidth;
        public int m_ThumbnailHeight;
        public Color m_BackgroundColor;
    }

	public static IEnumerator RenderItemEndOfFrame(RenderParameters renderParameters, RenderCallback callback)
    {
		yield return new WaitForEndOfFrame();
        
        // Set up the render camera
        int jewelryLayer = LayerMask.NameToLayer( "RenderJewelry" );

        GameObject camObj = new GameObject("RenderCamera");
        Camera camera = camObj.AddComponent<Camera>();
        // The camera is kept disabled so it does not draw as part of the normal frame.
        camera.enabled = false;
        camera.clearFlags = CameraClearFlags.SolidColor;
        camera.backgroundColor = renderParameters.m_BackgroundColor;
        camera.orthographic = true;
        // Orthographic size is half the visible height, so the view spans exactly the object box:
        // width 200 and height 100 give a size of 50 and an aspect of 2, covering 200 by 100
        // units.
        camera.orthographicSize = (float) renderParameters.m_FullResObjectHeight * 0.5f;
        camera.aspect = (float) renderParameters.m_FullResObjectWidth / (float) renderParameters.m_FullResObjectHeight;
        camera.nearClipPlane = float.MinValue;
        camera.farClipPlane = float.MaxValue;
        // Only objects on the RenderJewelry layer are drawn, which is why the target is moved onto
        // that layer below.
        camera.cullingMask = 1 << jewelryLayer;
        Vector3 cameraPos = renderParameters.m_FullResCameraPosition;
        // Keeps x and y from the parameters and pulls the camera back along z so the object lies
        // in front of it.
        cameraPos.z = -100;
        camera.transform.position = cameraPos;

        //Change the layer on the object we're rendering to the render camera layer.
        int originalLayer = 0;
        if (renderParameters.m_ObjectToRender != null)
        {
            // Only the root object's layer is recorded, and that one value is put back after
            // rendering.
            originalLayer = renderParameters.m_ObjectToRender.layer;
            GenericFunctions.SetLayerOnObjectAndAllChildren(renderParameters.m_ObjectToRender, jewelryLayer);
        }
        Texture2D fullRes = null;
        // When this render is skipped, fullRes stays null and the callback receives null for it.
        if (renderParameters.m_DoFullResRender)
        {
            fullRes = ImageManager.RenderToTexture(camera, renderParameters.m_FullResWidth, renderParameters.m_FullResHeight, TextureFormat.ARGB32, RenderTextureFormat.ARGB32);
        }

        // The same camera is reframed for the thumbnail, so the full-size render has to happen
        // first.
        cameraPos = renderParameters.m_ThumbnailCameraPosition;
        cameraPos.z = -100;
        camera.transform.position = cameraPos;
        camera.orthographicSize = (float) renderParameters.m_ThumbnailObjectHeight * 0.5f;
        camera.aspect = (float) renderParameters.m_ThumbnailObjectWidth / (float) renderParameters.m_ThumbnailObjectHeight;

        Texture2D thumbnail = ImageManager.RenderToTexture(camera, renderParameters.m_ThumbnailWidth, renderParameters.m_ThumbnailHeight, TextureFormat.ARGB32, RenderTextureFormat.ARGB32);

        //Restore the original layer on the object we rendered.
        if (renderParameters.m_ObjectToRender != null)
        {
            GenericFunctions.SetLayerOnObjectAndAllChildren(renderParameters.m_ObjectToRender, originalLayer);
        }

        // The camera is destroyed before the callback runs, while the textures are not destroyed
        // here.
        Object.Destroy(camObj);

        if (callback != null)
        {
            callback(thumbnail, fullRes);
        }
    }
	
	public bool CanCreateNewItem(){
		// Compares against the fixed value of 25, not GetNbTotalItems, so overriding that method
		// does not change this check.
		return (CreationItems.Count < DEFAULT_NB_ITEMS);
	}

    protected bool AddToGallery(Texture2D thumbnail, Dictionary<string, object> parameters, string savePath)
    {
     	// The new item takes the next index and its constructor writes its files immediately.
     	m_CreationItemData.Add(new CreationItemData(m_CreationItemData.Count, thumbnail, parameters, savePath));
		// Going over the cap drops the oldest item at index 0: with a cap of 25, the 26th add
		// deletes item 0 and renames items 1 to 25 down to 0 to 24.
		if (m_CreationItemData.Count > GetNbTotalItems()){
			RemoveFromGallery(0);
		}
		return true;
	}

    protected void Load(string savePath)
    {

		for (int i=0; i<GetNbTotalItems (); i++){
			// The index is the number of items loaded so far, not i, so after a missing slot the
			// same index is tried again and only items stored contiguously from 0 are found.
			CreationItemData item = new CreationItemData(m_CreationItemData.Count, savePath);
			if (item.Exist()){
				m_CreationItemData.Add(item);
			}else{
				item.CleanItem();
				item = null;
			}
		}
	}
	#endregion Public
	#region Private
	/// <summary>
	/// Reorder CreationItemData indexes after deletion
	/// </summary>
	private void ReorderItems() {
		// Walks backwards so that RemoveAt does not shift entries that are still to be checked.
		for (int i = m_CreationItemData.Count-1; i >=0; i--){
			if (m_CreationItemData[i] == null){
				m_CreationItemData.RemoveAt(i);
			}
		}

        for (int i=0; i<m_CreationItemData.Count; ++i)
        {
			// Each assignment that changes an index renames that item's files, and ascending order
			// means each target index has already been vacated.
			m_CreationItemData[i].ItemIndex = i;
		}
	}
	#endregion Private
}
