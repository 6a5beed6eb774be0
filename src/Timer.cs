using UnityEngine;

/// <summary>
/// Counts down a duration while its owner calls Update() each frame; calls m_OnDone once when it runs out.
/// </summary>
public class Timer
{
	//*************//
	// Variables
	//*************//
	#region Variables

	public System.Action m_OnDone;

	private float m_Duration;
	private float m_TimeLeft;
	private bool m_IsRunning = false;
	private bool m_IsDone = false;

	#endregion

	//*************//
	// Properties
	//*************//
	#region Properties

	/// <summary>
	/// True once the timer has run out, until it is started again.
	/// </summary>
	public bool IsDone
	{
		get { return m_IsDone; }
	}

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	public Timer(float duration)
	{
		m_Duration = duration;
	}

	/// <summary>
	/// (Re)starts the countdown with the current duration.
	/// </summary>
	public void Start()
	{
		m_TimeLeft = m_Duration;
		m_IsRunning = true;
		m_IsDone = false;
	}

	/// <summary>
	/// Sets a new duration and (re)starts the countdown.
	/// </summary>
	public void Start(float duration)
	{
		m_Duration = duration;
		Start();
	}

	public void Update()
	{
		if (!m_IsRunning)
		{
			return;
		}

		m_TimeLeft -= Time.deltaTime;
		if (m_TimeLeft <= 0f)
		{
			m_IsRunning = false;
			m_IsDone = true;
			if (m_OnDone != null)
			{
				m_OnDone();
			}
		}
	}

	#endregion
}
