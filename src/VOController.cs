using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the voice-overs, one at a time. A VO lasts its clip's length ("Audio/VO/<path>" in Resources).
/// A queueable VO waits for the one playing (a priority one goes first in the queue, and one that waited longer than
/// its m_MaxQueueTime, when above 0, is dropped); a non-queueable one replaces the one playing and the queue.
/// m_OnQueuedVOsEnded is called when a VO ends with nothing left in the queue.
/// </summary>
public class VOController : MonoBehaviour
{
	private const string VO_PATH = "Audio/VO/";

	public struct sVOInfo
	{
		public string m_Path;
		public bool m_IsPriority;
		public bool m_IsQueueable;
		public float m_MaxQueueTime;
		public System.Action m_OnVOEnded;
		public float m_QueuedTime;

		public sVOInfo(string _Path, bool _IsPriority = false, bool _IsQueueable = true, float _MaxQueueTime = 0f, System.Action _OnVOEnded = null)
		{
			m_Path = _Path;
			m_IsPriority = _IsPriority;
			m_IsQueueable = _IsQueueable;
			m_MaxQueueTime = _MaxQueueTime;
			m_OnVOEnded = _OnVOEnded;
			m_QueuedTime = 0f;
		}
	}

	//*************//
	// Variables
	//*************//
	#region Variables

	public System.Action m_OnQueuedVOsEnded;

	private static VOController m_Instance = null;
	private List<sVOInfo> m_Queue = new List<sVOInfo>();
	private sVOInfo m_CurrentVO;
	private bool m_IsPlaying = false;
	private float m_TimeLeft;

	#endregion

	//*************//
	// Properties
	//*************//
	#region Properties

	public static VOController Instance
	{
		get
		{
			if (m_Instance == null)
			{
				new GameObject("VOController").AddComponent<VOController>();
			}
			return m_Instance;
		}
	}

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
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

	public void PlayVO(sVOInfo info)
	{
		if ((m_IsPlaying || m_Queue.Count > 0) && info.m_IsQueueable)
		{
			info.m_QueuedTime = Time.time;
			m_Queue.Insert(info.m_IsPriority ? 0 : m_Queue.Count, info);
		}
		else
		{
			m_Queue.Clear();
			Play(info);
		}
	}

	/// <summary>
	/// Stops the VO playing and empties the queue.
	/// </summary>
	public void StopVO()
	{
		if (m_IsPlaying)
		{
			Debug.Log("[VO] stop " + m_CurrentVO.m_Path);
		}
		m_Queue.Clear();
		m_IsPlaying = false;
	}

	private void Play(sVOInfo info)
	{
		AudioClip clip = Resources.Load(VO_PATH + info.m_Path) as AudioClip;
		Debug.Log("[VO] " + info.m_Path + (clip == null ? " (missing clip)" : ""));
		m_CurrentVO = info;
		m_IsPlaying = true;
		m_TimeLeft = (clip != null) ? clip.length : 0f;
	}

	private void Update()
	{
		if (!m_IsPlaying)
		{
			return;
		}

		m_TimeLeft -= Time.deltaTime;
		if (m_TimeLeft > 0f)
		{
			return;
		}

		m_IsPlaying = false;
		if (m_CurrentVO.m_OnVOEnded != null)
		{
			m_CurrentVO.m_OnVOEnded();
		}

		if (m_IsPlaying)
		{
			return;
		}
		while (m_Queue.Count > 0)
		{
			sVOInfo next = m_Queue[0];
			m_Queue.RemoveAt(0);
			if (next.m_MaxQueueTime <= 0f || Time.time - next.m_QueuedTime <= next.m_MaxQueueTime)
			{
				Play(next);
				return;
			}
		}
		if (m_OnQueuedVOsEnded != null)
		{
			m_OnQueuedVOsEnded();
		}
	}

	#endregion
}
