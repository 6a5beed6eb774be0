using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Extensions;

/// <summary>
/// Slides between start, shown and hidden local positions, wraps a ScrollItemController, and
/// forwards item touch events to the public callbacks.
/// </summary>
public class TrayController : ItemManager, IObserver
{
    #region Delegates

    public delegate void OnTrayStateChange(eTrayState trayState);

    public OnTrayStateChange m_TrayStateChangeCallback;

    public delegate void OnScrollItemSelected(ScrollDataItem dataItem);

    public OnScrollItemSelected m_ScrollItemSelected;

    public delegate void PostAnimationDelegate();

    #endregion

    /// <summary>
    /// SHOWING and HIDING only exist while an interpolation runs. SHOWN and HIDDEN are set on
    /// completion, or at once when m_TransitionDuration is zero or less.
    /// </summary>
    public enum eTrayState
    {
        SHOWING,
        SHOWN,
        HIDING,
        HIDDEN
    }

    public Vector3 m_StartPosition = Vector3.zero;
    public Vector3 m_ShownPosition = Vector3.zero;
    public Vector3 m_HiddenPosition = Vector3.zero;
    public float m_TransitionDuration;
    public System.Action<ItemContainer> m_ItemTouchTap;
    public System.Action<ItemContainer> m_ItemTouchDragged;
    public System.Action<ItemContainer> m_ItemTouchDropped;

    /// <summary>
    /// The current trays animation. Null if not playing any animation.
    /// </summary>
    protected InterpolationAnimation m_CurrentAnimation;

    protected eTrayState m_TrayState = eTrayState.HIDDEN;

    /// <summary>
    /// The scrolling component in our children game objects.
    /// </summary>
    [SerializeField] protected ScrollItemController m_ScrollItemController;
    [SerializeField] protected ScrollItemController m_BackgroundScroller;

    /// <summary>
    /// Set when a running animation is stopped for a new one, so a completion callback from the
    /// stopped animation leaves the state untouched.
    /// </summary>
    protected bool m_AnimationWasCanceled;
    protected bool m_IsSnapping;

    /// <summary>
    /// The post animation delegate. Used when we need to force the tray to hide
    /// and it has an animation. We need to wait the animation to finish before
    /// calling the delegate.
    /// </summary>
    private PostAnimationDelegate m_PostAnimationDelegate;

    private TelraTia.Extensions.StoppableCoroutine m_PostAnimationCoroutine;




    [SerializeField]
    private AudioClip m_ShowTraySFX;

    [SerializeField]
    private AudioClip m_HideTraySFX;

    [SerializeField]
    private List<AudioClip> m_ScrollSFX;
    private bool m_CanPlayScrollSFX = false;



	public bool HasScrollData
	{
		get
		{
			// Compares references. It is true whenever the controller holds anything other than
			// its initial data.
			return m_ScrollItemController.ScrollData != m_ScrollItemController.m_InitialScrollData;
		}
	}

    public eTrayState State
    {
        get { return m_TrayState; }
    }

    public int CurrentSelectedIndex
    {
        get { return m_ScrollItemController == null ? -1 : m_ScrollItemController.GetSelectedComponentIndex(); }
    }

    public ScrollItemController ScrollItemController
    {
        get { return m_ScrollItemController; }
    }

    public bool IsSnapping
    {
        get { return m_IsSnapping; }
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // Instantly move the tray to its starting position.
        transform.localPosition = m_StartPosition;

        if (null == m_ScrollItemController)
        {
            m_ScrollItemController = GetComponentInChildren<ScrollItemController>();
        }

        SyncBackgroundScrollable();
    }

    /// <summary>
    /// Called when we are destroying this object.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_ScrollItemController = null;

        // Stopping the wait keeps the post-animation delegate from running after this object is
        // gone.
        if (m_PostAnimationCoroutine != null)
        {
            m_PostAnimationCoroutine.Stop();
            m_PostAnimationCoroutine = null;
        }
    }

    /// <summary>
    /// Shows this menu (tray).
    /// </summary>
    public virtual void Show(bool forceFromStartPosition = false, PostAnimationDelegate postAnimationDelegate = null)
    {
        // The sound only plays when nothing is animating, so reversing a transition midway is
        // silent.
        if (null == m_CurrentAnimation)
        {
            if (null != m_ShowTraySFX)
                AudioManager.Instance.PlaySFX(m_ShowTraySFX);
        }

        if (null != m_CurrentAnimation)
        {
            m_AnimationWasCanceled = true;
            m_CurrentAnimation.StopAnimation();
            m_CurrentAnimation = null;
        }

        // When already SHOWN, nothing moves, no state callback fires, and postAnimationDelegate is
        // dropped.
        if (m_TrayState != eTrayState.SHOWN)
        {
            if (m_TransitionDuration > 0.0f)
            {
                // Force the menu to start in the start position.
                if (forceFromStartPosition)
                {
                    transform.localPosition = m_StartPosition;
                }

                // Only position animates. Rotation and scale keep their current values.
                m_CurrentAnimation = InterpolationAnimation.InterpolateObject(gameObject, m_ShownPosition,
                                                                              transform.localEulerAngles,
                                                                              transform.localScale, m_TransitionDuration,
                                                                              InterpolationAnimation.EaseInOutType.Quad,
                                                                              InterpolationCompleteDelegate);
                m_CurrentAnimation.StartAnimation();

                // Reset after starting, so this animation's completion does update the state.
                m_AnimationWasCanceled = false;

                m_TrayState = eTrayState.SHOWING;

                // The delegate is run by a timer, not by the interpolation callback. Hide, a later
                // Show or destruction cancels it.
                m_PostAnimationDelegate = postAnimationDelegate;

                if (null != m_PostAnimationCoroutine)
                    m_PostAnimationCoroutine.Stop();
                // The timer uses the animation's own duration, for example 0.5 s when
                // m_TransitionDuration is 0.5.
                m_PostAnimationCoroutine = this.StartStoppableCoroutine(WaitForAnimation(m_CurrentAnimation._Duration), true);
            }
            else
            {
                // The instant path never calls postAnimationDelegate.
                transform.localPosition = m_ShownPosition;
                m_TrayState = eTrayState.SHOWN;

                // Property Change occurred.
                if (m_TrayStateChangeCallback != null)
                {
                    m_TrayStateChangeCallback(m_TrayState);
                }
            }
        }
    }

    /// <summary>
    /// Hides this menu (tray).
    /// </summary>
    public virtual void Hide()
    {
        if (null == m_CurrentAnimation)
        {
            if (null != m_HideTraySFX)
                AudioManager.Instance.PlaySFX(m_HideTraySFX);
        }

        if (null != m_CurrentAnimation)
        {
            m_AnimationWasCanceled = true;
            m_CurrentAnimation.StopAnimation();
            m_CurrentAnimation = null;
        }

        // A pending post-show delegate is cancelled so it cannot fire once hiding has begun.
        if (null != m_PostAnimationCoroutine)
            m_PostAnimationCoroutine.Stop();

        // Unlike Show, Hide does not check the current state. Hiding an already hidden tray still
        // animates and reports HIDDEN again.
        if (m_TransitionDuration > 0.0f)
        {
            m_CurrentAnimation = InterpolationAnimation.InterpolateObject(gameObject, m_HiddenPosition,
                                                                          transform.localEulerAngles,
                                                                          transform.localScale, m_TransitionDuration,
                                                                          InterpolationAnimation.EaseInOutType.Quad,
                                                                          InterpolationCompleteDelegate);
            m_CurrentAnimation.StartAnimation();

            m_AnimationWasCanceled = false;

            m_TrayState = eTrayState.HIDING;
        }
        else
        {
            transform.localPosition = m_HiddenPosition;
            m_TrayState = eTrayState.HIDDEN;

            // Property Change occurred.
            if (m_TrayStateChangeCallback != null)
            {
                m_TrayStateChangeCallback(m_TrayState);
            }
        }
    }

    /// <summary>
    /// Sets the scroll data for this tray.
    /// </summary>
    /// <param name="scrollData">Scroll data.</param>
    public virtual void SetScrollData(ScrollData scrollData)
    {
        if (null != m_ScrollItemController)
        {
            if (null != scrollData)
            {
                m_ScrollItemController.ScrollData = scrollData;
            }
            else
            {
                // Revert back to our initial scroll data.
                m_ScrollItemController.ScrollData = m_ScrollItemController.m_InitialScrollData;
            }

            SyncBackgroundScrollable();
        }
    }

    public void SnapTo(int index, bool forceCenter = false)
    {
        if (0 > index || index > m_ScrollItemController.ScrollData.m_ComponentList.Count)
        {
            return;
        }

        if (m_ScrollItemController.GetSelectedComponentIndex() != index)
        {
            // Saved so that the forceCenter override lasts only for this one snap.
            bool firstItemAtBegin = m_ScrollItemController.FirstItemAtBegin;

            if (forceCenter)
            {
                m_ScrollItemController.FirstItemAtBegin = false;
            }

            // Sets our snapping variable, this is so other classes knows this is not a player
            // generated swipe.
            m_IsSnapping = true;
            // The flag is true only for the duration of this call, so only code reached
            // synchronously from SnapToItem sees it.
            m_ScrollItemController.SnapToItem(index);
            m_IsSnapping = false;

            if (forceCenter)
            {
                m_ScrollItemController.FirstItemAtBegin = firstItemAtBegin;
            }
        }
    }

    /// <summary>
    /// We've selected a new item while scrolling.
    /// </summary>
    /// <param name="dataItem">Data item.</param>
    protected override void OnScrollSelectItem(ScrollDataItem dataItem)
    {
        base.OnScrollSelectItem(dataItem);

        if (m_ScrollItemSelected != null)
        {
            m_ScrollItemSelected(dataItem);
        }
    }

	/// <summary>
	/// Destroys the scroll data object.
	/// </summary>
	public void DestroyScrollData()
	{
		if (HasScrollData)
		{
			// Destroys the GameObject holding the data, then falls back to the initial data. The
			// initial data is never destroyed here.
			Destroy(m_ScrollItemController.ScrollData.gameObject);

			SetScrollData(null);
		}
	}

    /// <summary>
    /// Used when we want to select a tray item but NOT having a real touch.
    /// e.g. a new level is loaded and we want to directly put an item on the board.
    /// </summary>
    /// <param name="scrollDataIndex">Scroll data index.</param>
    public void FakeTapItem(int scrollDataIndex)
    {
        if (scrollDataIndex < 0 || scrollDataIndex >= m_ScrollItemController.ScrollData.m_ComponentList.Count)
        {
            return;
        }

        // Snap to that index, and then act as if the user had tapped on that item.
        SnapTo(scrollDataIndex);

        // Container indices differ from data indices, so the data index is converted before the
        // lookup.
        ItemContainer itemContainer =
            m_ScrollItemController.ScrollItemContainers[m_ScrollItemController.GetItemContainerIndex(scrollDataIndex)]
                .GetComponent<ItemContainer>();
        // Goes through the override, so a locked item is handled, and the tap callback and
        // highlight run as for a real tap.
        OnItemTouchTap(itemContainer);
    }

    /// <summary>
    /// Used when we want to select a tray item but NOT having a real touch.
    /// e.g. a new level is loaded and we want to directly put an item on the board.
    /// </summary>
    /// <param name="scrollDataIndex">Scroll data index.</param>
    public void FakeScrollSelectItem(int scrollDataIndex)
    {
        if (scrollDataIndex < 0 || scrollDataIndex >= m_ScrollItemController.ScrollData.m_ComponentList.Count)
        {
            return;
        }

        // Snap to that index, and then act as if the user had scrolled to that item.
        SnapTo(scrollDataIndex);

        // Goes through the override, so m_ScrollItemSelected fires as for a real scroll.
        OnScrollSelectItem(m_ScrollItemController.ScrollData.m_ComponentList[scrollDataIndex]);
    }

    public void SyncBackgroundScrollable()
    {
        // Background scrollability mirrors the main scroller. It is skipped when either scroller
        // or its behaviour is missing.
        if (null != m_BackgroundScroller && m_BackgroundScroller.ScrollBehaviour != null &&
            null != m_ScrollItemController && m_ScrollItemController.ScrollBehaviour != null)
        {
            m_BackgroundScroller.ScrollBehaviour.IsScrollable = m_ScrollItemController.ScrollBehaviour.IsScrollable;
        }
    }

    /// <summary>
    /// Handles the tap touch event on an ItemContainer (items contained in this tray).
    /// </summary>
    /// <param name="itemContainer">Item container.</param>
    protected override void OnItemTouchTap(ItemContainer itemContainer)
    {
        base.OnItemTouchTap(itemContainer);

        // When this returns true, the tap callback and highlight are skipped.
        if (OpenPopupOrGoToStore(itemContainer.m_ItemId))
            return;

        // Calls our tap callback if it is not null.
        if (m_ItemTouchTap != null)
        {
            m_ItemTouchTap(itemContainer);
        }
        
        if (m_ScrollItemController.ScrollData is CustomScrollData)
        {
            ((CustomScrollData) m_ScrollItemController.ScrollData).UnHighlightItem();

            ((CustomScrollData) m_ScrollItemController.ScrollData).HighlightItem(itemContainer.m_ItemId);
        }
    }

    /// <summary>
    /// Handles the touch drag event on an ItemContainer (items contained in this tray).
    /// </summary>
    /// <param name="itemContainer">Item container.</param>
    protected override void OnItemTouchDrag(ItemContainer itemContainer)
    {
        base.OnItemTouchDrag(itemContainer);

        if (null != m_BackgroundScroller && m_BackgroundScroller.ScrollBehaviour != null)
        {
            // The background stops scrolling while an item is dragged. It is restored on drop
            // through SyncBackgroundScrollable.
            m_BackgroundScroller.ScrollBehaviour.IsScrollable = false;
        }

        if (OpenPopupOrGoToStore(itemContainer.m_ItemId))
        {
            // Only cloned containers are destroyed. The tray's own container is kept.
            if (itemContainer is DraggableItemContainer && ((DraggableItemContainer) itemContainer).HasBeenCloned)
            {
                Destroy(itemContainer.gameObject);
            }

            return;
        }

        // Calls our drag callback if it is not null.
        if (m_ItemTouchDragged != null)
        {
            m_ItemTouchDragged(itemContainer);
        }
    }

    protected override void OnItemTouchDrop(ItemContainer itemContainer)
    {
        base.OnItemTouchDrop(itemContainer);

        if (m_ItemTouchDropped != null)
        {
            m_ItemTouchDropped(itemContainer);
        }

        SyncBackgroundScrollable();
    }

    protected override void OnScrollTouchBegin(ScrollTouchController scrollTouchController)
    {
        // Arms one scroll sound per touch, which the first move consumes.
        m_CanPlayScrollSFX = true;
    }

    protected override void OnScrollTouchMove(ScrollTouchController scrollTouchController)
    {
        // If we haven't played a scroll sfx yet and have one set
        if (m_CanPlayScrollSFX && (m_ScrollSFX.Count > 0))
        {
            //Pick a random sfx from the lot set by the editor
            int randomIndex = Random.Range(0, m_ScrollSFX.Count);
            AudioManager.Instance.PlaySFX(m_ScrollSFX[randomIndex]);

            m_CanPlayScrollSFX = false;
        }
    }

    protected bool OpenPopupOrGoToStore(string itemID)
    {
        return GenericFunctions.GoToStoreIfLocked(itemID);
    }

    IEnumerator WaitForAnimation(float animationLength)
    {
        yield return new WaitForSeconds(animationLength);

        if (m_PostAnimationDelegate != null)
        {
            m_PostAnimationDelegate();
        }

        // Cleared so that Show, Hide and OnDestroy do not stop a finished coroutine.
        m_PostAnimationCoroutine = null;
    }

    void InterpolationCompleteDelegate(GameObject animatedObject)
    {
        // Cleared before the cancel check, so Show and Hide see no running animation either way.
        m_CurrentAnimation = null;

        if (m_AnimationWasCanceled)
        {
            return;
        }

        // Other states are left unchanged, but the state callback still fires.
        if (m_TrayState == eTrayState.HIDING)
        {
            m_TrayState = eTrayState.HIDDEN;
        }
        else if (m_TrayState == eTrayState.SHOWING)
        {
            m_TrayState = eTrayState.SHOWN;
        }

        // Property Change occurred.
        if (m_TrayStateChangeCallback != null)
        {
            m_TrayStateChangeCallback(m_TrayState);
        }
    }
}
