using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays the music, sound effects, jingles and voice-over sound effects. Clips named by the game come from
/// Resources ("Audio/Music/<name>", "Audio/SFX/<name>"). Playing is printed; a sound lasts its clip's length.
/// </summary>
public class AudioManager : MonoBehaviour
{
	private const string MUSIC_PATH = "Audio/Music/";
	private const string SFX_PATH = "Audio/SFX/";
	private const string MUSIC = "MUSIC";
	private const string SFX = "SFX";
	private const string JINGLE = "JINGLE";
	private const string VO_SFX = "VOSFX";

	private class Sound
	{
		public string m_Channel;
		public string m_Name;
		public float m_TimeLeft;
		public bool m_IsLooping;
	}

	//*************//
	// Variables
	//*************//
	#region Variables

	private static AudioManager m_Instance = null;
	private List<Sound> m_Sounds = new List<Sound>();
	private bool m_IsMusicLooping = true;

	#endregion

	//*************//
	// Properties
	//*************//
	#region Properties

	public static AudioManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				new GameObject("AudioManager").AddComponent<AudioManager>();
			}
			return m_Instance;
		}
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

	private void Update()
	{
		foreach (Sound sound in m_Sounds.ToArray())
		{
			sound.m_TimeLeft -= Time.deltaTime;
			if (sound.m_TimeLeft <= 0f && !sound.m_IsLooping)
			{
				m_Sounds.Remove(sound);
			}
		}
	}

	/// <summary>
	/// Plays the music of that name; when keepIfPlaying, music that is already playing goes on.
	/// </summary>
	public void CustomPlayMusic(string musicName, bool keepIfPlaying)
	{
		Sound music = m_Sounds.Find(sound => sound.m_Channel == MUSIC);
		if (keepIfPlaying && music != null && music.m_Name == musicName)
		{
			return;
		}
		Stop(MUSIC);
		Play(MUSIC, Load(MUSIC_PATH, musicName), musicName, m_IsMusicLooping, 1f);
	}

	public void SetMusicAsLooping(bool isLooping)
	{
		m_IsMusicLooping = isLooping;
		foreach (Sound sound in m_Sounds)
		{
			if (sound.m_Channel == MUSIC)
			{
				sound.m_IsLooping = isLooping;
			}
		}
	}

	public void PlaySFX(string sfxName, bool isLooping = false, float delay = 0f)
	{
		AudioClip clip = Load(SFX_PATH, sfxName);
		if (delay > 0f)
		{
			StartCoroutine(PlayDelayed(clip, sfxName, isLooping, delay));
		}
		else
		{
			Play(SFX, clip, sfxName, isLooping, 1f);
		}
	}

	public void PlaySFX(AudioClip clip)
	{
		PlaySFXatVolume(clip, 1f);
	}

	public void PlaySFXatVolume(AudioClip clip, float volume)
	{
		if (clip != null)
		{
			Play(SFX, clip, clip.name, false, volume);
		}
	}

	public void StopSFX()
	{
		Stop(SFX);
	}

	public void PlayJingle(AudioClip clip)
	{
		if (clip != null)
		{
			Play(JINGLE, clip, clip.name, false, 1f);
		}
	}

	public void PlayVOSFX(AudioClip clip)
	{
		if (clip != null)
		{
			Play(VO_SFX, clip, clip.name, false, 1f);
		}
	}

	public void StopVOSFX()
	{
		Stop(VO_SFX);
	}

	private AudioClip Load(string folder, string clipName)
	{
		AudioClip clip = Resources.Load(folder + clipName) as AudioClip;
		if (clip == null)
		{
			Debug.Log("[AUDIO] missing clip " + folder + clipName);
		}
		return clip;
	}

	private IEnumerator PlayDelayed(AudioClip clip, string clipName, bool isLooping, float delay)
	{
		yield return new WaitForSeconds(delay);
		Play(SFX, clip, clipName, isLooping, 1f);
	}

	private void Play(string channel, AudioClip clip, string clipName, bool isLooping, float volume)
	{
		if (clip == null)
		{
			return;
		}

		Sound sound = new Sound();
		sound.m_Channel = channel;
		sound.m_Name = clipName;
		sound.m_TimeLeft = clip.length;
		sound.m_IsLooping = isLooping;
		m_Sounds.Add(sound);
		Debug.Log("[" + channel + "] " + clipName + (isLooping ? " (loop)" : "") + (volume != 1f ? " (volume " + volume + ")" : ""));
	}

	private void Stop(string channel)
	{
		foreach (Sound sound in m_Sounds.FindAll(playing => playing.m_Channel == channel))
		{
			m_Sounds.Remove(sound);
			Debug.Log("[" + channel + "] stop " + sound.m_Name);
		}
	}

	#endregion
}
