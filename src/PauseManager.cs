using UnityEngine;

/// <summary>
/// Whether the game is paused: it is while the application is paused (sent to the background).
/// </summary>
public class PauseManager : MonoBehaviour
{
	//*************//
	// Variables
	//*************//
	#region Variables

	private static PauseManager m_Instance = null;
	private bool m_IsPaused = false;

	#endregion

	//*************//
	// Properties
	//*************//
	#region Properties

	public static PauseManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				new GameObject("PauseManager").AddComponent<PauseManager>();
			}
			return m_Instance;
		}
	}

	public bool IsPaused
	{
		get { return m_IsPaused; }
	}

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	private void Awake()
	{
		m_Instance = this;
	}

	private void OnApplicationPause(bool pause)
	{
		m_IsPaused = pause;
	}

	#endregion
}
