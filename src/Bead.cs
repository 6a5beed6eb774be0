/*
 * Drives a bead the player drags onto necklaces, turning raw touch callbacks into a simple
 * idle/dragging state machine that it broadcasts to observers through the Subject base class. A
 * touch records its world start point in OnTouchBegan. In OnTouchMoved the bead only becomes a
 * drag once the finger has moved far enough; it then follows the finger at a fixed depth, turns
 * toward the closest necklace and fades to half opacity. OnTouchEnded restores opacity and reports
 * IDLE. IsEnabled gates all of this and also decides whether the touch handler swallows touches.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraTia.DataPersistence;

public class Bead : Subject, ITouchable
{
	public enum eBeadState
	{
		IDLE,
		DRAGGING,
	}
	
	/// <summary>
	/// The two sound effects play only for beads whose IsNewBead flag is false.
	/// </summary>
	private const string ON_TOUCH_BEGAN_SFX = "EVMEVANJP_SFX_Ornaments_Being_Select";
	private const string ON_TOUCH_ENDED_SFX = "EVMEVANJP_SFX_Ornaments_Being_Unselect";

	private const float DRAG_Z_DEPTH = -20f;
	/// <summary>
	/// Compared against an offset between two ScreenToWorldPoint results, so it is measured in
	/// world units, not pixels.
	/// </summary>
	private const float DRAG_DISTANCE_THRESHOLD = 20f;
	/// <summary>
	/// Applied to the scale captured in Awake, so an initial scale of (1,1,1) becomes (0.6,0.6,0.6)
	/// once the bead is dragged.
	/// </summary>
	public const float SCALE_SIZE_FACTOR_WHEN_DRAGGED = 0.6f;

	private const float k_BEAD_INITIAL_OPACITY = 1f;
	private const float k_BEAD_TRANSPARENT_OPACITY = 0.5f;

    public string m_Id;
	/// <summary>
	/// Its size multiplied by the local scale gives Width and Height.
	/// </summary>
	public BoxCollider m_BeadNecklaceCollider;

	private TouchableComponent m_TouchComponent;
	private eBeadState m_CurrentState = eBeadState.IDLE;

	private bool m_IsEnabled;
	private bool m_IsDragged = false;
	private bool m_SlideInitiated = false;
	private bool m_IsSliding = false;

	private Vector3 m_InitialTouchPosition = Vector3.zero;
	/// <summary>
	/// Set from outside through a write-only property; while it is null, SetRotation leaves the
	/// rotation unchanged.
	/// </summary>
	private Necklace m_ClosestNecklace = null;

	/// <summary>
	/// These ratios default to -1 and the speed to 0.5; this class only stores them, and other code
	/// reads and writes them through the properties.
	/// </summary>
	private float m_CurrentRatioOnNecklace = -1;
	private float m_GoalRatioOnNecklace = -1;
	private float m_Speed = 0.5f;

	/// <summary>
	/// Cached renderers whose alpha SetBeadOpacity changes; RefreshSprites rebuilds the list.
	/// </summary>
	private List<Renderer> m_Sprites = new List<Renderer>();
	
	private bool m_IsNewBead = true;

	/// <summary>
	/// Captured in Awake before any gameplay scaling, so SetGameplayScale never compounds the
	/// factor.
	/// </summary>
	private Vector3 m_InitialScale;
	
	public TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface6;


	// Getter/Setter
	public bool SlideInitiated
	{
		get { return m_SlideInitiated; }
		set { m_SlideInitiated = value; }
	}

	public bool IsSliding
	{
		get { return m_IsSliding; }
		set { m_IsSliding = value; }
	}
	
	public bool IsNewBead
	{
	    get { return m_IsNewBead; }
	    set { m_IsNewBead = value; }
	}

	public eBeadState State
	{
		get { return m_CurrentState; }
	}

	public float CurrentRatioOnNecklace
	{
		get { return m_CurrentRatioOnNecklace; }
		set { m_CurrentRatioOnNecklace = value; }
	}

	public float GoalRatioOnNecklace
	{
		get { return m_GoalRatioOnNecklace; }
		set { m_GoalRatioOnNecklace = value; }
	}

	public float Speed
	{
		get { return m_Speed; }
		set { m_Speed = value; }
	}

    /// <summary>
    /// Before Start the touch component is null, so only the field changes here; Start copies the
    /// value to the handler afterwards.
    /// </summary>
    public bool IsEnabled
    {
        get { return m_IsEnabled; }
        set
        {
            m_IsEnabled = value;
            if (m_TouchComponent != null)
            {
                m_TouchComponent.getTouchHandler().m_swallowsTouches = m_IsEnabled;
            }
        }
    }
	
	/// <summary>
	/// Write-only; the bead reads this necklace only when it rotates during a drag.
	/// </summary>
	public Necklace ClosestNecklace
	{
		set { m_ClosestNecklace = value; }
	}

	
	// Unity methods
    protected virtual void Awake()
    {
        // Fallback for setting the m_BeadNecklaceCollider in case it is never set prior to being used
        if (m_BeadNecklaceCollider == null)
        {
            // Casts the bead's own collider; the result is null if that collider is not a
            // BoxCollider.
            m_BeadNecklaceCollider = collider as BoxCollider;
        }

		// Recorded before RefreshSprites so later scaling is always relative to the authored
		// scale.
		m_InitialScale = transform.localScale;

        RefreshSprites();
    }

    protected virtual void Start()
	{
		// Registering here, and not in Awake, means a value set on IsEnabled between Awake and
		// Start still reaches the handler on the next line.
		m_TouchComponent = new TouchableComponent(this);
		m_TouchComponent.RegisterTouchComponent(m_TouchPriority);

		// VERY IMPORTANT, MUST BE PLACED IN THE START CALL TO ENSURE IT DOES NOT OVERWRITES THE IsEnabled property which is displayed incorrectly in the inspector
		m_TouchComponent.getTouchHandler().m_swallowsTouches = m_IsEnabled;
        // SetBeadOpacity does nothing while the bead is disabled.
        SetBeadOpacity(k_BEAD_INITIAL_OPACITY);
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // The null check lets OnDestroy run cleanly when Start never ran, because the component is
        // only created there.
        if(m_TouchComponent != null)
        {
			m_TouchComponent.UnregisterTouchComponent();
			m_TouchComponent = null;
        }
        m_Sprites = null;
    }

    /// <summary>
    /// Copies the enabled state and the unscaled initial scale into a freshly instantiated bead, so
    /// the copy scales from the same base as this bead.
    /// </summary>
    public virtual void Clone(ref Bead newBead)
    {
        newBead.IsEnabled = IsEnabled;
		newBead.m_InitialScale = m_InitialScale;
    }


    // General methods
    public void RefreshSprites()
    {
        m_Sprites.Clear();
		// Passing true also collects renderers on inactive children.
		Renderer[] sprites = GetComponentsInChildren<Renderer>(true);
        foreach (Renderer sprite in sprites)
            m_Sprites.Add(sprite);
    }

    public void SetBeadColor(Color color)
    {
        renderer.material.color = color;
    }

    public float Width()
    {
        // For example, a collider width of 40 at a local scale of 0.6 gives 24.
        return m_BeadNecklaceCollider.size.x * transform.localScale.x;
    }
	
	public float Height()
	{
		return m_BeadNecklaceCollider.size.y * transform.localScale.y;
	}

	/// <summary>
	/// Empty hook that subclasses override; OnTouchMoved calls it once, when a drag starts.
	/// </summary>
	public virtual void RemoveTrayCustomizations()
	{
	}
	
	public virtual void SetGameplayScale()
	{
		transform.localScale = m_InitialScale * SCALE_SIZE_FACTOR_WHEN_DRAGGED;
	}
	
    /// <summary>
    /// Returns true whether or not the bead is enabled; when disabled it only rebuilds the sprite
    /// cache.
    /// </summary>
    public virtual bool OnTouchBegan(TouchEvent evt)
    {
		if (m_IsEnabled)
		{
			m_IsDragged = false;
			m_InitialTouchPosition = CameraManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0f));

			if (!m_IsNewBead)
			{
				AudioManager.Instance.PlaySFX(ON_TOUCH_BEGAN_SFX, false, 0f);
			}
		}
		else
		{
			// Hack to always refresh the sprites, mind the dependency on this snippet
			RefreshSprites();
		}

        return true;
    }

	public void OnTouchMoved(TouchEvent evt)
	{
		if (m_IsEnabled)
		{
			// Once m_IsDragged is set the threshold is no longer checked. Example: from (0,0), a
			// move to (12,16) has magnitude 20, which is not above 20, so no drag starts; a move
			// to (15,16), about 21.9, starts the drag.
			if (!m_IsDragged)
			{
				Vector3 touchPosition = CameraManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0f));
				Vector3 dragOffset = touchPosition - m_InitialTouchPosition;

				if (dragOffset.magnitude > DRAG_DISTANCE_THRESHOLD)
				{
					m_IsDragged = true;
					
                    RemoveTrayCustomizations();
                    SetGameplayScale();
				}
			}

			if (m_IsDragged)
			{
				// The renderer list is rebuilt on every drag move, so the opacity change reaches
				// whatever renderers are children at that moment.
				RefreshSprites();
				SetPosition(evt);
				SetRotation(evt);
				SetBeadOpacity(k_BEAD_TRANSPARENT_OPACITY);

				m_CurrentState = eBeadState.DRAGGING;
				// Observers get a fresh dictionary whose "State" key holds the eBeadState value,
				// on every drag move.
				Dictionary<string, object> notificationInfo = new Dictionary<string, object>();
				notificationInfo.Add("State", m_CurrentState);
				NotifyObservers(notificationInfo);
			}
		}
	}

	public virtual void OnTouchEnded(TouchEvent evt)
    {
		// Runs only when the component reports TouchEnded; any other ending state skips the reset,
		// the sound and the notification.
		if( m_TouchComponent.m_TouchComponentState == TouchableComponent.TouchableComponentState.TouchEnded )
		{
			if (m_IsEnabled && m_IsDragged)
			{
				// Moves the bead to the release point only when the touch was a real drag.
				SetPosition(evt);
			}

	        // Cleared so the next touch has to cross the drag threshold again.
	        m_IsDragged = false;

			if (!m_IsNewBead)
			{
				AudioManager.Instance.PlaySFX(ON_TOUCH_ENDED_SFX, false, 0f);
			}
				
			SetBeadOpacity(k_BEAD_INITIAL_OPACITY);

			m_CurrentState = eBeadState.IDLE;
			Dictionary<string, object> notificationInfo = new Dictionary<string, object>();
			notificationInfo.Add("State", m_CurrentState);
			NotifyObservers(notificationInfo);
		}
    }
	
	
	// Misc. methods
	private void SetPosition(TouchEvent evt)
    {
		Vector3 touchPosition = CameraManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0f));
        transform.position = new Vector3(touchPosition.x, touchPosition.y, DRAG_Z_DEPTH);
	}
	
	private void SetRotation(TouchEvent evt)
	{
		Vector3 touchPosition = CameraManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0f));
		
		// When we have a closest necklace, the bead is rotated to face it.
		if (m_ClosestNecklace != null)
		{
            Vector3 pointOnNecklace = m_ClosestNecklace.m_Chain.m_Bezier.ClosestPointOnBezier(touchPosition);
            // The bead's up axis points from the finger to the closest point on the necklace
            // curve; z is zeroed so the rotation stays in the screen plane.
            Vector3 centerToEdge = (pointOnNecklace - touchPosition).normalized;
            centerToEdge.z = 0f;
            transform.up = centerToEdge;
		}
	}
	
	/// <summary>
	/// Keeps each material's RGB and replaces only the alpha.
	/// </summary>
	private void SetBeadOpacity(float opacity)
	{
        // Hack to fix the new bead opacity that has a mind of its own
        if (!m_IsEnabled)
        {
            return;
        }

		foreach (Renderer sprite in m_Sprites)
		{
            // Skips renderers destroyed since the last refresh and materials without a _Color
            // property.
            if (sprite == null || sprite.material == null)
            {
                continue;
            }

			if (sprite.material.HasProperty("_Color"))
			{
				// Reading renderer.material gives each renderer its own material instance, so
				// other objects that share the material keep their alpha.
				sprite.material.SetColor("_Color", new Color(sprite.material.color.r, sprite.material.color.g, sprite.material.color.b, opacity));
			}
		}
	}
}
