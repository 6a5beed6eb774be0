using UnityEngine;

/// <summary>
/// Moves, rotates and scales a game object's local transform to the given targets over a duration, with an ease.
/// InterpolateObject adds it to the object; StartAnimation runs it, frame by frame, then it calls back and removes itself.
/// </summary>
public class InterpolationAnimation : MonoBehaviour
{
	public enum EaseInOutType
	{
		Quad,
		Expo
	}

	public delegate void AnimationCompleteDelegate(GameObject animatedObject);

	//*************//
	// Variables
	//*************//
	#region Variables

	private Vector3 m_StartPosition;
	private Vector3 m_StartEulerAngles;
	private Vector3 m_StartScale;
	private Vector3 m_TargetPosition;
	private Vector3 m_TargetEulerAngles;
	private Vector3 m_TargetScale;
	private float m_Duration;
	private float m_Elapsed;
	private EaseInOutType m_Ease;
	private AnimationCompleteDelegate m_OnComplete;
	private bool m_IsRunning = false;

	#endregion

	//*************//
	// Properties
	//*************//
	#region Properties

	public float _Duration
	{
		get { return m_Duration; }
	}

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	public static InterpolationAnimation InterpolateObject(GameObject target, Vector3 localPosition, Vector3 localEulerAngles, Vector3 localScale,
		float duration, EaseInOutType ease, AnimationCompleteDelegate onComplete = null)
	{
		InterpolationAnimation animation = target.AddComponent<InterpolationAnimation>();
		animation.m_TargetPosition = localPosition;
		animation.m_TargetEulerAngles = localEulerAngles;
		animation.m_TargetScale = localScale;
		animation.m_Duration = duration;
		animation.m_Ease = ease;
		animation.m_OnComplete = onComplete;
		return animation;
	}

	/// <summary>
	/// Eased ratio (0..1) of the time now between start and end.
	/// </summary>
	public static float GetInterpolationRatio(float start, float end, float now, EaseInOutType ease)
	{
		float t = (end > start) ? Mathf.Clamp01((now - start) / (end - start)) : 1f;
		if (t <= 0f || t >= 1f)
		{
			return t;
		}

		switch (ease)
		{
			case EaseInOutType.Expo:
				return (t < 0.5f) ? 0.5f * (float)System.Math.Pow(2, 20 * t - 10) : 1f - 0.5f * (float)System.Math.Pow(2, 10 - 20 * t);
			default:
				return (t < 0.5f) ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
		}
	}

	public void StartAnimation()
	{
		m_StartPosition = transform.localPosition;
		m_StartEulerAngles = transform.localEulerAngles;
		m_StartScale = transform.localScale;
		m_Elapsed = 0f;
		m_IsRunning = true;
	}

	/// <summary>
	/// Stops where it is, without calling back.
	/// </summary>
	public void StopAnimation()
	{
		m_IsRunning = false;
		Destroy(this);
	}

	private void Update()
	{
		if (!m_IsRunning)
		{
			return;
		}

		m_Elapsed += Time.deltaTime;
		float ratio = GetInterpolationRatio(0f, m_Duration, m_Elapsed, m_Ease);
		transform.localPosition = Vector3.Lerp(m_StartPosition, m_TargetPosition, ratio);
		transform.localEulerAngles = new Vector3(Mathf.LerpAngle(m_StartEulerAngles.x, m_TargetEulerAngles.x, ratio),
			Mathf.LerpAngle(m_StartEulerAngles.y, m_TargetEulerAngles.y, ratio), Mathf.LerpAngle(m_StartEulerAngles.z, m_TargetEulerAngles.z, ratio));
		transform.localScale = Vector3.Lerp(m_StartScale, m_TargetScale, ratio);

		if (ratio >= 1f)
		{
			m_IsRunning = false;
			Destroy(this);
			if (m_OnComplete != null)
			{
				m_OnComplete(gameObject);
			}
		}
	}

	#endregion
}
