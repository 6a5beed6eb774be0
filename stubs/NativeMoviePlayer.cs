// Stand-in for the studio's native movie player (NativeMoviePlayer): nothing is shown; the movie "plays" for
// MovieLength seconds (env EJP_MOVIE_LENGTH, default 3), a tap skips it (when it has a skip button), then its back
// action is triggered with "SKIPPED" = true/false. Driven by a NativeMoviePlayer component it creates.
using System.Collections.Generic;
using UnityEngine;

public class NativeMoviePlayer : MonoBehaviour
{
	public enum eScaleType
	{
		FIT_WIDTH
	}

	public enum eAudioFileType
	{
		WAV
	}

	public static eAudioFileType AudioFileType { get; set; }
	public static float MovieLength { get; } = float.Parse(System.Environment.GetEnvironmentVariable("EJP_MOVIE_LENGTH") ?? "3", System.Globalization.CultureInfo.InvariantCulture);

	private string m_BackActionTrigger;
	private bool m_UseSkipButton;
	private float m_ElapsedTime;

	public static void Play(string movieName, bool useSkipButton, bool showSkipAtStart, string backActionTrigger, eScaleType scaleType)
	{
		Debug.Log("Movie: playing " + movieName);
		NativeMoviePlayer player = new GameObject("NativeMoviePlayer").AddComponent<NativeMoviePlayer>();
		player.m_UseSkipButton = useSkipButton;
		player.m_BackActionTrigger = backActionTrigger;
	}

	private void Update()
	{
		m_ElapsedTime += Time.deltaTime;
		bool skipped = m_UseSkipButton && Input.GetMouseButtonDown(0);
		if (skipped || m_ElapsedTime >= MovieLength)
		{
			Debug.Log("Movie: " + (skipped ? "skipped" : "ended"));
			Destroy(gameObject);
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add("SKIPPED", skipped);
			FlowManager.Instance.TriggerAction(m_BackActionTrigger, parameters);
		}
	}
}
