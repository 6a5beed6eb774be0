using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class GalleryItemData
{
	#region Constants
	private const string GALLERY_DIRECTORY = "Gallery";
	private const string THUMBNAIL_FILE_PATH = "Thumbnail_{0}.png";
	private const string FULL_RESOLUTION_FILE_PATH = "FullResolution_{0}.png";
	public const string FULL_TEXTURE_PARAM = "Full_Texture";
	#endregion Constants

	private int m_ItemIndex;
	private Texture2D m_Thumbnail;
	private Texture2D m_FullRes;
	private string m_SavePath;

	public GalleryItemData(int itemIndex, Texture2D thumbnail, Dictionary<string, object> parameters)
	{
		m_ItemIndex = itemIndex;
		m_Thumbnail = thumbnail;
		m_SavePath = Path.Combine(Application.persistentDataPath, GALLERY_DIRECTORY);
		if (parameters != null && parameters.ContainsKey(FULL_TEXTURE_PARAM))
		{
			m_FullRes = (Texture2D)parameters[FULL_TEXTURE_PARAM];
		}
		SaveThumbnail();
		SaveFullRes();
		CleanFullRes();
		CleanThumbnail();
	}

	public GalleryItemData(int itemIndex)
	{
		m_ItemIndex = itemIndex;
		m_Thumbnail = null;
		m_SavePath = Path.Combine(Application.persistentDataPath, GALLERY_DIRECTORY);
	}

	#region Public
	public int ItemIndex
	{
		get
		{
			return m_ItemIndex;
		}
		set
		{
			if (m_ItemIndex != value)
			{
				RenameItem(m_ItemIndex, value);
				m_ItemIndex = value;
			}
		}
	}

	public Texture2D Thumbnail
	{
		get
		{
			if (m_Thumbnail == null)
			{
				m_Thumbnail = ImageManager.LoadTextureFromDisk(m_SavePath, string.Format(THUMBNAIL_FILE_PATH, m_ItemIndex));
			}
			return m_Thumbnail;
		}
	}

	public Texture2D FullRes
	{
		get
		{
			if (m_FullRes == null)
			{
				m_FullRes = ImageManager.LoadTextureFromDisk(m_SavePath, string.Format(FULL_RESOLUTION_FILE_PATH, m_ItemIndex));
			}
			return m_FullRes;
		}
	}

	public bool Exist()
	{
		return File.Exists(Path.Combine(m_SavePath, string.Format(THUMBNAIL_FILE_PATH, m_ItemIndex)));
	}

	public void DeleteItem()
	{
		CleanThumbnail();
		ImageManager.DeleteFileFromDisk(m_SavePath, string.Format(THUMBNAIL_FILE_PATH, m_ItemIndex));
		ImageManager.DeleteFileFromDisk(m_SavePath, string.Format(FULL_RESOLUTION_FILE_PATH, m_ItemIndex));
	}

	public void CleanItem()
	{
		CleanThumbnail();
		CleanFullRes();
	}

	public void CleanFullRes()
	{
		if (m_FullRes != null)
		{
			UnityEngine.Object.DestroyImmediate(m_FullRes);
			m_FullRes = null;
		}
	}
	#endregion Public

	#region Private
	private void SaveThumbnail()
	{
		if (m_Thumbnail != null)
		{
			ImageManager.SaveTextureToDisk(m_SavePath, string.Format(THUMBNAIL_FILE_PATH, m_ItemIndex), m_Thumbnail);
		}
	}

	private void SaveFullRes()
	{
		if (m_FullRes != null)
		{
			ImageManager.SaveTextureToDisk(m_SavePath, string.Format(FULL_RESOLUTION_FILE_PATH, m_ItemIndex), m_FullRes);
		}
	}

	private void CleanThumbnail()
	{
		if (m_Thumbnail != null)
		{
			UnityEngine.Object.DestroyImmediate(m_Thumbnail);
			m_Thumbnail = null;
		}
	}

	private void RenameItem(int oldItemIndex, int newItemIndex)
	{
		ImageManager.RenameFileFromDisk(m_SavePath, string.Format(THUMBNAIL_FILE_PATH, oldItemIndex), m_SavePath, string.Format(THUMBNAIL_FILE_PATH, newItemIndex));
		ImageManager.RenameFileFromDisk(m_SavePath, string.Format(FULL_RESOLUTION_FILE_PATH, oldItemIndex), m_SavePath, string.Format(FULL_RESOLUTION_FILE_PATH, newItemIndex));
	}
	#endregion Private
}
