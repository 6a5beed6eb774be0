/*
 * A lazily created, single gallery of custom beads stored in a Beads subfolder of the app's
 * persistent data path, which loads saved beads when first accessed.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeadCreationItemManager : BaseCreationItemManager {

    /// <summary>
    /// Field initializers run before the constructor body, so this path is already set when Load
    /// uses it.
    /// </summary>
    public readonly string BEAD_PATH = System.IO.Path.Combine(Application.persistentDataPath, "Beads");
    protected BeadCreationItemManager()
    {
        Load(BEAD_PATH);
    }
    protected static BeadCreationItemManager m_Instance = null;
    public static BeadCreationItemManager Instance
    {
        get
        {
			if (m_Instance == null){
				m_Instance = new BeadCreationItemManager();
			}
            return m_Instance;
        }
    }
	
	~BeadCreationItemManager(){
	}

    /// <summary>
    /// This public overload always saves into BEAD_PATH.
    /// </summary>
    public bool AddToGallery( Texture2D thumbnail, Dictionary<string, object> parameters )
    {
        return AddToGallery(thumbnail, parameters, BEAD_PATH);
    }
}
