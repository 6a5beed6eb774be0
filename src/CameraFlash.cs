/*
 * Shows this object, then fades its material alpha from 0 to 1 and back over the two fade
 * durations. It fires m_FlashMidway at full opacity and m_FlashCompleted once transparent.
 * CameraFlashStart runs the fade-in alongside the sound coroutine, and the fade-in starts the
 * fade-out itself. CameraFlashEnd runs only the fade-out, which begins at alpha 1 whatever the
 * current value.
 */
using UnityEngine;
using System.Collections;
using TelraTia.Extensions;

/// <summary>
/// Camera flash.
/// </summary>
public class CameraFlash : MonoBehaviour
{
	public delegate void FlashMidway();
	public delegate void FlashCompleted();

	public FlashMidway m_FlashMidway;
	public FlashCompleted m_FlashCompleted;

	public AudioClip m_SFXFlash;
	public AudioClip m_VOFlash;

	public float m_FlashFadeInDuration = 0.2f;
	public float m_FlashFadeOutDuration = 0.2f;

	private void OnDestroy()
	{
		StopAllCoroutines();
		m_SFXFlash = null;
		m_VOFlash = null;
	}

	/// <summary>
	/// Camera flash start.
	/// </summary>
	public void CameraFlashStart()
	{
		Display();

		// Cancels any running fade or sound sequence first, so two coroutines never write the
		// material alpha at once.
		StopAllCoroutines();
		this.StartStoppableCoroutine(CameraFlashFadeInCoroutine(), false);
		this.StartStoppableCoroutine(CameraSFXCoroutine(), false);
	}

	/// <summary>
	/// Camera flash end.
	/// </summary>
	public void CameraFlashEnd()
	{
		Display();

		StopAllCoroutines();
		this.StartStoppableCoroutine(CameraFlashFadeOut(), false);
	}

	/// <summary>
	/// Display flash.
	/// </summary>
	protected virtual void Display()
	{
		gameObject.SetActivePre4(true);
	}

	protected virtual IEnumerator CameraSFXCoroutine()
	{
		if (m_SFXFlash)
		{
			AudioManager.Instance.StopSFX();
			AudioManager.Instance.PlaySFX(m_SFXFlash);
			// The voice clip waits until the effect clip has played out; with no effect clip, it
			// plays at once.
			yield return new WaitForSeconds(m_SFXFlash.length);
		}

		if (m_VOFlash)
		{
			AudioManager.Instance.StopVOSFX();
			AudioManager.Instance.PlayVOSFX(m_VOFlash);
		}
	}

	protected virtual IEnumerator CameraFlashFadeInCoroutine()
	{
		float duration = m_FlashFadeInDuration;
		float ratio = 0;
		float startTime = Time.time;
		Color colorTemp = renderer.material.color;

		// A duration of zero or less skips the loop, so alpha jumps straight to the end value set
		// below.
		while (ratio < 1 && duration > 0)
		{
			ratio = InterpolationAnimation.GetInterpolationRatio(startTime, startTime + duration, Time.time, InterpolationAnimation.EaseInOutType.Expo);
			colorTemp.a = ratio;
			renderer.material.color = colorTemp;
			yield return null;
		}

		colorTemp.a = 1;
		renderer.material.color = colorTemp;
		if (m_FlashMidway != null) m_FlashMidway();

		// Chaining the fade-out here lets one CameraFlashStart call run the whole flash.
		this.StartStoppableCoroutine(CameraFlashFadeOut(), false);
	}

	private IEnumerator CameraFlashFadeOut()
	{
		float duration = m_FlashFadeOutDuration;
		float ratio = 0;
		float startTime = Time.time;
		Color colorTemp = renderer.material.color;
		
		while (ratio < 1 && duration > 0)
		{
			ratio = InterpolationAnimation.GetInterpolationRatio(startTime, startTime + duration, Time.time, InterpolationAnimation.EaseInOutType.Expo);
			colorTemp.a = 1 - ratio;
			renderer.material.color = colorTemp;
			yield return null;
		}
		
		colorTemp.a = 0;
		renderer.material.color = colorTemp;
		if (m_FlashCompleted != null) m_FlashCompleted();
	}
}
