// Stand-in helper (no original counterpart): runs the answers of the device and service stand-ins
// (SharingManager, LandanoFacebookHelper) a frame later, as the native side answers asynchronously.
using System.Collections;
using UnityEngine;

public class StandInRunner : MonoBehaviour
{
	private static StandInRunner m_Instance = null;

	public static StandInRunner Instance
	{
		get
		{
			if (m_Instance == null)
			{
				new GameObject("StandInRunner").AddComponent<StandInRunner>();
			}
			return m_Instance;
		}
	}

	private void Awake()
	{
		m_Instance = this;
	}

	public static void NextFrame(System.Action answer)
	{
		Instance.StartCoroutine(Answer(answer));
	}

	private static IEnumerator Answer(System.Action answer)
	{
		yield return null;
		answer();
	}
}
