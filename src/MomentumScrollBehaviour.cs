using UnityEngine;

// A scroll behaviour that keeps the scroll moving after a quick release, slowing down until it snaps to an item
public class MomentumScrollBehaviour : ScrollBehaviour
{
	// World units per second lost each second
	private const float DECELERATION = 1000f;
	// Below this speed the momentum ends
	private const float MIN_VELOCITY = 50f;
	// A release later than this after the last move starts no momentum
	private const float MAX_RELEASE_DELAY = 0.1f;

	//*************//
	// Variables
	//*************//
	#region Variables

	protected float m_CurrentVelocity;
	protected float m_StartVelocity;
	// Direction of the move along the axis: 1 or -1
	protected int m_ScrollDirectionModifier = 1;
	protected bool m_IsScrollingMomentum;
	protected Vector3 m_ScrollStartPosition;
	protected float m_ScrollStartTime;

	private float m_LastMoveTime;

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	public MomentumScrollBehaviour(ScrollItemController scrollItemController)
		: base(scrollItemController)
	{
	}

	public override void OnScrollTouchBegan(ScrollTouchController scrollTouchCtrl)
	{
		base.OnScrollTouchBegan(scrollTouchCtrl);
		m_IsScrollingMomentum = false;
		m_CurrentVelocity = 0f;
		m_ScrollStartPosition = scrollTouchCtrl.DragPositionOffSet;
		m_ScrollStartTime = Time.time;
		m_LastMoveTime = Time.time;
	}

	public override void OnScrollTouchMoved(ScrollTouchController scrollTouchCtrl)
	{
		float move = AxisValue(scrollTouchCtrl.DragPositionOffSet - m_LastDragPosition);
		float moveTime = Time.time - m_LastMoveTime;

		base.OnScrollTouchMoved(scrollTouchCtrl);

		if (move != 0f && moveTime > 0f)
		{
			m_ScrollDirectionModifier = move > 0f ? 1 : -1;
			m_CurrentVelocity = Mathf.Abs(move / moveTime);
			m_LastMoveTime = Time.time;
		}
	}

	public override void OnScrollTouchEnded(ScrollTouchController scrollTouchCtrl)
	{
		if (IsScrollable && m_CurrentVelocity > MIN_VELOCITY && Time.time - m_LastMoveTime <= MAX_RELEASE_DELAY)
		{
			m_StartVelocity = m_CurrentVelocity;
			m_IsScrollingMomentum = true;
		}
		else
		{
			base.OnScrollTouchEnded(scrollTouchCtrl);
		}
	}

	public override void Update()
	{
		if (!m_IsScrollingMomentum)
		{
			return;
		}

		bool moved = m_ScrollItemController.MoveContent(m_ScrollDirectionModifier * m_CurrentVelocity * Time.deltaTime);
		m_CurrentVelocity -= DECELERATION * Time.deltaTime;
		if (!moved || m_CurrentVelocity <= MIN_VELOCITY)
		{
			Stop();
			m_ScrollItemController.SnapToNearestItem();
		}
	}

	public override void Stop()
	{
		base.Stop();
		m_IsScrollingMomentum = false;
		m_CurrentVelocity = 0f;
	}

	#endregion
}
