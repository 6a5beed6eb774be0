// Stand-in for iTween (third-party tweening library): MoveTo, Hash and Stop as the game calls them.
// A tween is a component on the moved object, updated each frame; a new MoveTo replaces the object's tween.
using UnityEngine;
using System.Collections;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInOutQuad
	}

	public enum LoopType
	{
		pingPong
	}

	//*************//
	// Variables
	//*************//
	#region Variables

	private Hashtable m_Args;
	private bool m_IsRunning = false;
	private bool m_HasStarted;
	private bool m_IsLocal;
	private Vector3 m_From;
	private Vector3 m_To;
	private float m_Delay;
	private float m_Duration;
	private float m_Elapsed;

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	/// <summary>
	/// Moves the object to "position" (local when "islocal") in "time" seconds or at "speed" units a second,
	/// after "delay", eased by "easetype"; "looptype" pingPong goes back and forth. At the end of each move,
	/// "oncomplete" is sent to "oncompletetarget" (the object by default) with "oncompleteparams".
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.GetComponent<iTween>();
		if (tween == null)
		{
			tween = target.AddComponent<iTween>();
		}
		tween.m_Args = args;
		tween.m_IsLocal = args["islocal"] != null && (bool)args["islocal"];
		tween.m_To = (Vector3)args["position"];
		tween.m_Delay = GetFloat(args, "delay", 0f);
		tween.m_Elapsed = 0f;
		tween.m_HasStarted = false;
		tween.m_IsRunning = true;
	}

	public static void Stop(GameObject target)
	{
		iTween tween = target.GetComponent<iTween>();
		if (tween != null)
		{
			tween.m_IsRunning = false;
		}
	}

	private static float GetFloat(Hashtable args, string key, float defaultValue)
	{
		return args[key] != null ? System.Convert.ToSingle(args[key]) : defaultValue;
	}

	private Vector3 Position
	{
		get { return m_IsLocal ? transform.localPosition : transform.position; }
		set
		{
			if (m_IsLocal)
			{
				transform.localPosition = value;
			}
			else
			{
				transform.position = value;
			}
		}
	}

	private void Update()
	{
		if (!m_IsRunning)
		{
			return;
		}
		if (m_Delay > 0f)
		{
			m_Delay -= Time.deltaTime;
			return;
		}
		if (!m_HasStarted)
		{
			m_HasStarted = true;
			m_From = Position;
			m_Duration = (m_Args["speed"] != null) ? (m_To - m_From).magnitude / GetFloat(m_Args, "speed", 1f) : GetFloat(m_Args, "time", 1f);
		}

		m_Elapsed += Time.deltaTime;
		float t = (m_Duration > 0f) ? Mathf.Clamp01(m_Elapsed / m_Duration) : 1f;
		if (m_Args["easetype"] != null && (EaseType)m_Args["easetype"] == EaseType.easeInOutQuad)
		{
			t = (t < 0.5f) ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
		}
		Position = Vector3.Lerp(m_From, m_To, t);
		if (m_Elapsed < m_Duration)
		{
			return;
		}

		if (m_Args["looptype"] != null && (LoopType)m_Args["looptype"] == LoopType.pingPong)
		{
			Vector3 from = m_From;
			m_From = m_To;
			m_To = from;
			m_Elapsed = 0f;
		}
		else
		{
			m_IsRunning = false;
		}

		if (m_Args["oncomplete"] != null)
		{
			GameObject completeTarget = (m_Args["oncompletetarget"] as GameObject) ?? gameObject;
			completeTarget.SendMessage((string)m_Args["oncomplete"], m_Args["oncompleteparams"]);
		}
	}

	#endregion
}
