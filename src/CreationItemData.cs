/*
 * Represents one saved creation: a thumbnail, any number of full-size images and a small binary
 * metadata file, all named by the item's index inside a save folder. One constructor writes a new
 * item to disk straight away and then frees its textures, while the other reads only the metadata
 * of an existing item. The Thumbnail and FullResolution getters load textures on demand, and
 * CleanItem frees them again. Setting ItemIndex renames every file, so the names on disk follow
 * the in-memory index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class CreationItemData
{
	#region Constants
	private const string THUMBNAIL_FILE_PATH = "Thumbnail_{0}.png";
    /// <summary>
    /// Any parameter key that contains this text is taken as a full-size texture, so several such
    /// keys can be passed together.
    /// </summary>
    public const string FULL_RESOLUTION_PARAM = "FULL_RESOLUTION_PARAM_";
    public const string TYPE_PARAM = "TYPE_PARAM";
  
    public const string SHAPE_PARAM = "SHAPE_PARAM";
    public const string ICON_PARAM = "ICON_PARAM";
    /// <summary>
    /// {0} is the item index and {1} is the image number within the item.
    /// </summary>
    private const string FULL_RESOLUTION_FILE_PATH = "FullResolution_{0}_{1}.png";
	private const string DATA_FILE_PATH = "Data_{0}.bin";
	#endregion Constants
	
	private int m_ItemIndex;
    private string m_ItemName = string.Empty; 
	private Texture2D m_Thumbnail;
	private List<Texture2D> m_FullResolution = new List<Texture2D>();
	private string m_SavePath;
	
	private GameConstants.eActivityType m_type;
    private int m_FullResNumber;
    private string m_Shape;
    private string m_IconName;

    public CreationItemData(int itemIndex, Texture2D thumbnail, Dictionary<string, object> parameters, string savePath)
    {
        m_ItemIndex = itemIndex;
        // Uses a twelve-hour clock with an AM/PM designator, and this name reaches the data file
        // only when a shape is set.
        m_ItemName = System.DateTime.Now.ToString("yyyyMMddhhmmsstt");
        m_Thumbnail = thumbnail;
        m_SavePath = savePath;
        if (parameters != null)
        {
            if (parameters.ContainsKey(TYPE_PARAM))
            {
                // This is an unboxing cast, so the value must be a boxed eActivityType or the cast
                // throws; without the key the type stays at NECKLACE, the enum's first member.
                m_type = (GameConstants.eActivityType)parameters[TYPE_PARAM];
            }
            if ( parameters.ContainsKey( SHAPE_PARAM ) )
            {
                m_Shape = (string)parameters[ SHAPE_PARAM ];
                // The icon is read only when a shape is present, which matches SaveData, where the
                // icon is written only after a shape.
                if (parameters.ContainsKey(ICON_PARAM))
                {
                    m_IconName = (string)parameters[ICON_PARAM];
                }
            }
        }
        SaveThumbnail();
        if (parameters != null)
        {
            Dictionary<string, object>.KeyCollection keyColl = parameters.Keys;
            // Images are numbered in the order the dictionary enumerates its keys.
            foreach (string paramKey in keyColl)
            {
                if (paramKey.Contains(FULL_RESOLUTION_PARAM))
                {
                    m_FullResolution.Add((Texture2D)parameters[paramKey]);
                    ++m_FullResNumber;
                }
            }
        }
        SaveFullResolution();
        // The textures are destroyed right after saving, including the thumbnail passed in, so the
        // caller must not use them afterwards; the getters reload them from disk.
        CleanFullResolution();
        CleanThumbnail();
        SaveData();
	}
	
	public CreationItemData(int itemIndex, string savePath)
    {
        // Reads metadata only, and textures stay unloaded until a getter asks for them.
        m_ItemIndex = itemIndex;
        m_Thumbnail = null;
        m_SavePath = savePath;
        LoadData();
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
                // Files are renamed before the field changes because RenameItem needs the old
                // index to find them.
                RenameItem(m_ItemIndex, value);
                m_ItemIndex = value;
            }
        }
    }


    public string ItemName
    {
        get { return m_ItemName; }
    }
	public Texture2D Thumbnail
    {
        get
        {
            if (m_Thumbnail == null)
            {
                LoadThumbnail();
            }
            return m_Thumbnail;
        }
    }
	public List<Texture2D> FullResolution
    {
        get
        {
            // For an item with no images on disk, the folder is searched again on every access.
            if (m_FullResolution.Count == 0)
            {
                LoadFullResolution();
            }
			return m_FullResolution;
		}
	}

	public GameConstants.eActivityType Type
    {
        get { return m_type; }
    }
    public int FullResNumbers
    {
        get 
        {
            // A stored count of zero also causes the data file to be reread on every access.
            if (m_FullResNumber == 0)
            {
                LoadData();
            }
            return m_FullResNumber; 
        }
    }
    public string Shape
    {
        get { return m_Shape; }
    }
    public string IconName
    {
        get { return m_IconName; }
    }
	
	~CreationItemData(){
	}
	
	public bool Exist()
    {
		// Whether an item exists is judged by its thumbnail file alone.
		string existsPath = Path.Combine(m_SavePath, string.Format(THUMBNAIL_FILE_PATH, m_ItemIndex));
		return File.Exists(existsPath);
	}
	
	public bool LoadThumbnail(bool reload = false)
    {
        if (m_Thumbnail == null || reload)
        {
            // The current texture is destroyed first so that reloading does not leave it
            // allocated.
            CleanThumbnail();
			m_Thumbnail = ImageManager.LoadTextureFromDisk(m_SavePath, string.Format(THUMBNAIL_FILE_PATH, m_ItemIndex));
		}
		return (m_Thumbnail != null);
	}
	public void DeleteItem(){
		CleanThumbnail();
		ImageManager.DeleteFileFromDisk(m_SavePath, string.Format(THUMBNAIL_FILE_PATH, m_ItemIndex));
		// Deletes image numbers 0 to m_FullResNumber minus 1, using the count set by the
		// constructor or read from the data file.
		for (int i = 0; i < m_FullResNumber; ++i)
        {
			ImageManager.DeleteFileFromDisk(m_SavePath, string.Format(FULL_RESOLUTION_FILE_PATH, m_ItemIndex, i));
		}
		ImageFileManager.DeleteFileFromDisk(m_SavePath, string.Format(DATA_FILE_PATH, m_ItemIndex));
	}
	public void CleanItem(){
		CleanThumbnail();
		CleanFullResolution();
	}
	public bool LoadFullResolution(bool reload = false)
    {
        if (m_FullResolution.Count == 0 || reload)
        {
            CleanFullResolution();
            // The search pattern puts * in place of the image number: for index 1 it matches
            // FullResolution_1_0.png but not FullResolution_10_0.png, because the underscore must
            // follow the index directly. Directory.GetFiles does not guarantee any order.
            string[] files = Directory.GetFiles(m_SavePath, string.Format(FULL_RESOLUTION_FILE_PATH, m_ItemIndex, "*"));
            foreach (string file in files)
            {
                // The texture starts at zero size, and LoadImage resizes it to the decoded image.
                Texture2D tex = new Texture2D(0, 0, TextureFormat.RGB24, false);
                byte[] bytes = File.ReadAllBytes(file);
                tex.LoadImage(bytes);
                bytes = null;
                m_FullResolution.Add(tex);
            }
        }
		return (m_FullResolution.Count > 0);
	}

	public void CleanFullResolution(){
		if (m_FullResolution.Count > 0){
			for (int i = 0; i < m_FullResolution.Count; i++){
				// DestroyImmediate frees each texture at once rather than at the end of the frame.
				UnityEngine.Object.DestroyImmediate(m_FullResolution[i]);
			}
			m_FullResolution.Clear();
		}
	}
	#endregion Public
	#region Private
	/// <summary>
	/// Save Thumbnail to disk
	/// </summary>
	private void SaveThumbnail(){
		if (m_Thumbnail != null){
			ImageManager.SaveTextureToDisk(m_SavePath, string.Format(THUMBNAIL_FILE_PATH, m_ItemIndex), m_Thumbnail);
		}
	}

	private void CleanThumbnail(){
		if (m_Thumbnail != null){
			UnityEngine.Object.DestroyImmediate(m_Thumbnail);
			m_Thumbnail = null;
		}
	}
	
	private void RenameItem(int oldItemIndex, int newItemIndex)
    {
        ImageManager.RenameFileFromDisk(m_SavePath, string.Format(THUMBNAIL_FILE_PATH, oldItemIndex), m_SavePath, string.Format(THUMBNAIL_FILE_PATH, newItemIndex));
        for (int i = 0; i < m_FullResNumber; ++i)
        {
            ImageManager.RenameFileFromDisk(m_SavePath, string.Format(FULL_RESOLUTION_FILE_PATH, oldItemIndex, i), m_SavePath, string.Format(FULL_RESOLUTION_FILE_PATH, newItemIndex, i));
        }
        ImageFileManager.RenameFileFromDisk(m_SavePath, string.Format(DATA_FILE_PATH, oldItemIndex), m_SavePath, string.Format(DATA_FILE_PATH, newItemIndex));
    }
	
	private void SaveFullResolution(){
		if (m_FullResolution != null){
			// The list and m_FullResNumber grow together in the constructor, so each image number
			// has a texture.
			for (int i = 0; i < m_FullResNumber; ++i)
            {
				ImageManager.SaveTextureToDisk(m_SavePath, string.Format(FULL_RESOLUTION_FILE_PATH, m_ItemIndex, i), m_FullResolution[i]);
			}
		}
	}
	
	private void SaveData(){
		string filepath;
		filepath = Path.Combine(m_SavePath, string.Format(DATA_FILE_PATH, m_ItemIndex));
		
		// FileMode.Create overwrites any earlier data file for this index.
		using (FileStream fs = File.Open(filepath, FileMode.Create)){
			using (BinaryWriter w = new BinaryWriter(fs)){
				// The type is stored by name and read back with Enum.Parse, so renaming an
				// eActivityType member makes older data files fail to load.
				w.Write(m_type.ToString());
                w.Write(m_FullResNumber);
                // The optional tail holds shape, then name, then icon, each as a length-prefixed
                // string; the name is written only with a shape, and the icon only after both.
                if ( !string.IsNullOrEmpty( m_Shape ) )
                {
                    w.Write(m_Shape);
                    w.Write(m_ItemName);
                    if (!string.IsNullOrEmpty(m_IconName))
                    {
                        w.Write(m_IconName);
                    }
                }
			}
		}
	}
	
	private void LoadData(){
		string filepath;
		filepath = Path.Combine(m_SavePath, string.Format(DATA_FILE_PATH, m_ItemIndex));
		// If the file is missing, type, count and the optional strings keep their current values.
		if (!File.Exists(filepath)){
			return;
		}
		
		using (FileStream fs = File.Open(filepath, FileMode.Open)){
			using (BinaryReader r = new BinaryReader(fs)){
				m_type = (GameConstants.eActivityType)Enum.Parse(typeof(GameConstants.eActivityType), r.ReadString());
                m_FullResNumber = r.ReadInt32();
                // Optional fields are read only while bytes remain, so a file that ends after the
                // count leaves shape, name and icon unchanged; a file holding shape and name but
                // no icon stops before the third read.
                if (fs.Position < fs.Length)
                {
                    if (fs.Position < fs.Length)
                    {
                        m_Shape = r.ReadString();
                    }
                    if (fs.Position < fs.Length)
                    {
                        m_ItemName = r.ReadString();
                    }
                    if( fs.Position < fs.Length)
                    {
                        m_IconName = r.ReadString();
                    }
                }
			}
		}
	}
	#endregion Private
}
