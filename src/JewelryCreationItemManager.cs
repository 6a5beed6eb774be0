/*
 * Gives one lazily created store for jewelry creations kept in a "Jewelry" folder under Unity's
 * persistent data path. The constructor loads that folder through the base class, and AddToGallery
 * saves a new creation there with its thumbnail.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class JewelryCreationItemManager : BaseCreationItemManager
{
    readonly string JEWELRY_PATH = Path.Combine(Application.persistentDataPath, "Jewelry");

    protected JewelryCreationItemManager() : base()
    {
        Load(JEWELRY_PATH);
    }
    protected static JewelryCreationItemManager m_Instance = null;
    public static JewelryCreationItemManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new JewelryCreationItemManager();
            }
            return m_Instance;
        }
    }
    ~JewelryCreationItemManager()
    {
    }

    public bool AddToGallery(Texture2D thumbnail, Dictionary<string, object> parameters)
    {
        return AddToGallery(thumbnail, parameters, JEWELRY_PATH);
    }
}
