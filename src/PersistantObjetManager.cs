using UnityEngine;
using System.Collections.Generic;

// Keeps what lives across the views of an activity: the game scene (top tray, necklace controller, in-game UI)
// loaded once under this object, and the activity's state.
public class PersistantObjetManager : MonoBehaviour
{
	public struct sJewelryInfo
	{
		public Vector2 m_Center;
		public Vector2 m_Size;
	}

	//*************//
	// Variables
	//*************//
	#region Variables

	private const string GAME_SCENE_PREFAB_PATH = "Prefabs/GameScene/GameScene";

	private static PersistantObjetManager m_Instance = null;

	private GameObject m_GameScene = null;
	private TrayController m_TopTray = null;
	private GameSceneUI m_UI = null;
	private NecklaceController m_NecklaceController = null;

	private View m_CurrentView = null;
	private GameConstants.eActivityType m_ActivityType = GameConstants.eActivityType.NECKLACE;
	private List<string> m_BeadIds = new List<string>();
	private bool m_HasCompletedChallenge = false;
	private bool m_HasPlayedTouchGiftVO = false;

	#endregion

	//*************//
	// Properties
	//*************//
	#region Properties

	public static PersistantObjetManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				new GameObject("PersistantObjetManager").AddComponent<PersistantObjetManager>();
			}
			return m_Instance;
		}
	}

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public TrayController TopTray
	{
		get { return m_TopTray; }
	}

	public GameSceneUI UI
	{
		get { return m_UI; }
	}

	public NecklaceController NecklaceController
	{
		get { return m_NecklaceController; }
	}

	public View CurrentView
	{
		get { return m_CurrentView; }
		set { m_CurrentView = value; }
	}

	public GameConstants.eActivityType ActivityType
	{
		get { return m_ActivityType; }
		set { m_ActivityType = value; }
	}

	public List<string> BeadIds
	{
		get { return m_BeadIds; }
		set { m_BeadIds = value; }
	}

	public bool HasCompletedChallenge
	{
		get { return m_HasCompletedChallenge; }
		set { m_HasCompletedChallenge = value; }
	}

	public bool HasPlayedTouchGiftVO
	{
		get { return m_HasPlayedTouchGiftVO; }
		set { m_HasPlayedTouchGiftVO = value; }
	}

	// The center and size of each necklace of the jewelry
	public List<sJewelryInfo> NecklaceDimensions
	{
		get
		{
			List<sJewelryInfo> dimensions = new List<sJewelryInfo>();
			foreach (Necklace necklace in m_NecklaceController.Necklaces)
			{
				sJewelryInfo info = new sJewelryInfo();
				info.m_Center = necklace.NecklaceCenter();
				info.m_Size = necklace.NecklaceDimensions();
				dimensions.Add(info);
			}
			return dimensions;
		}
	}

	#endregion

	//*************//
	// Unity Functions
	//*************//
	#region Unity Functions

	private void Awake()
	{
		m_Instance = this;
	}

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	public void LoadGame()
	{
		if (m_GameScene != null)
		{
			return;
		}

		m_GameScene = Instantiate(Resources.Load(GAME_SCENE_PREFAB_PATH)) as GameObject;
		m_GameScene.transform.parent = transform;
		m_TopTray = m_GameScene.GetComponentInChildren<TrayController>();
		m_UI = m_GameScene.GetComponentInChildren<GameSceneUI>();
		m_NecklaceController = m_GameScene.GetComponentInChildren<NecklaceController>();
	}

	public void UnloadGame()
	{
		if (m_GameScene != null)
		{
			Destroy(m_GameScene);
		}

		m_GameScene = null;
		m_TopTray = null;
		m_UI = null;
		m_NecklaceController = null;
	}

	public void ShowGameScene()
	{
		if (m_GameScene != null)
		{
			m_GameScene.SetActive(true);
		}
	}

	public void HideGameScene()
	{
		if (m_GameScene != null)
		{
			m_GameScene.SetActive(false);
		}
	}

	#endregion
}
