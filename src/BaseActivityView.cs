/*
 * Base view for in-game activity screens. On load it loads and shows the shared game scene, hooks
 * the top tray and the next button for notifications, and starts the in-game music. Opening and
 * closing wait for the tray to animate: a counter of pending tray transitions is set, and
 * OnActivityTrayStateChange runs the base View sequence once the tray reports SHOWN or HIDDEN and
 * the counter reaches zero. CloseView records from the flow action whether the game is to be
 * unloaded or hidden, and OnDestroy carries that out. Two timers, ticked in Update except while
 * paused, drive inactivity handling and a delayed voice-over after opening.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseActivityView : View {
	/// <summary>
	/// Flow action sent by GoToNextScene when the next button fires.
	/// </summary>
	protected const string NEXT_FLOW_ACTION = "GO_TO_NEXT_VIEW";
	
	protected const float DEFAULT_INACTIVITY_TIME = 10.0f;
	
	/// <summary>
	/// Shared top tray taken from PersistantObjetManager in OnViewLoaded; when it is null, opening
	/// and closing skip the tray animation and run the base sequence at once.
	/// </summary>
	protected TrayController m_MainTray = null;
	
	/// <summary>
	/// Set by CloseView but acted on only in OnDestroy, so the game scene stays as it is until this
	/// object is destroyed.
	/// </summary>
	protected bool m_UnloadGameOnViewClosed = false;
	protected bool m_HideGameOnViewClosed = false;
	
	/// <summary>
	/// Tray animations still pending before the base opening or closing sequence may run; set to 0
	/// or 1 by the sequence overrides and decremented in OnActivityTrayStateChange.
	/// </summary>
	protected int m_TransitionSequenceCount = 0;
	
	/// <summary>
	/// Seconds between the view finishing opening and PlayOnViewOpenedVO being called.
	/// </summary>
	[SerializeField]
	protected float m_OnViewOpenedVODelay = 0.0f;
	
	/// <summary>
	/// Started when the view opens, on its own expiry and on every scroll notification, so
	/// OnInactivity fires after 10 seconds without scroll activity.
	/// </summary>
	protected Timer m_InactivityTimer = new Timer(DEFAULT_INACTIVITY_TIME);
	protected Timer m_OnViewOpenedVODelayTimer = new Timer(0.0f);
	
	//***************************************************************//
	// Unity Functions
	//***************************************************************// 
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		if(m_UnloadGameOnViewClosed == true)
		{
			PersistantObjetManager.Instance.UnloadGame();
		}
		
		if(m_HideGameOnViewClosed == true)
		{
			PersistantObjetManager.Instance.HideGameScene();
		}
	}
	
	protected virtual void Update()
	{
		// Returning before the updates freezes both timers while paused, so paused time counts
		// toward neither inactivity nor the VO delay.
		if(PauseManager.Instance.IsPaused == true)
		{
			return;
		}
		
		m_InactivityTimer.Update();
		m_OnViewOpenedVODelayTimer.Update();
	}
	
	//***************************************************************//
	// View Override Functions
	//***************************************************************// 
	public override void OnViewLoaded (Dictionary<string, object> parameters)
	{
		base.OnViewLoaded (parameters);

		PersistantObjetManager.Instance.LoadGame();
		PersistantObjetManager.Instance.ShowGameScene();

		m_MainTray = PersistantObjetManager.Instance.TopTray;

		if(null != m_MainTray)
		{
			// Assigning replaces any callback already on the shared tray; OnViewClosed clears it
			// again.
			m_MainTray.m_TrayStateChangeCallback = OnActivityTrayStateChange;
			m_MainTray.ScrollItemController.RegisterObserver(this);
		}

		if(null != PersistantObjetManager.Instance.UI.m_NextButton)
		{
			PersistantObjetManager.Instance.UI.m_NextButton.RegisterObserver(this);
		}
		
		PersistantObjetManager.Instance.CurrentView = this;
		
		// Only the callback is set here; the timer is started in OnViewOpened.
		m_InactivityTimer.m_OnDone = OnInactivity;
		
		AudioManager.Instance.CustomPlayMusic(GameConstants.IN_GAME_MUSIC_PATH, true);
	}
	
	protected override void StartOpeningSequence()
	{
		m_TransitionSequenceCount = 0;
		
		// With a tray the base opening is postponed: the counter becomes 1, and when the tray
		// reports SHOWN while the view is OPENING it drops to 0 and base.StartOpeningSequence
		// runs.
		if(null != m_MainTray)
		{
			m_TransitionSequenceCount++;
			m_MainTray.Show(false, null);
		}
		else
		{
			base.StartOpeningSequence();
		}
	}
	
	protected override void StartClosingSequence()
	{
		m_TransitionSequenceCount = 0;
		
		// A tray that is already HIDDEN would not report HIDDEN again, so waiting on it would
		// stall the close; in that case the base sequence runs directly.
		if(null != m_MainTray && m_MainTray.State != TrayController.eTrayState.HIDDEN)
		{
			m_TransitionSequenceCount++;
			m_MainTray.Hide();
		}
		else
		{
			base.StartClosingSequence();
		}
	}
	
	public override void CloseView (Dictionary<string, object> parameters)
	{
		base.CloseView (parameters);
		
		// The ACTION value is cast to string. The main menu, jewelry box and photo mode actions
		// mark the game for unloading, while the bead maker action only marks it to be hidden;
		// without an ACTION key both flags stay false.
		if(parameters.ContainsKey("ACTION"))
		{
			if((string)parameters["ACTION"] == GameConstants.FLOW_ACTION_GO_TO_MAIN_MENU || (string)parameters["ACTION"] == GameConstants.FLOW_ACTION_GO_TO_JEWELRY_BOX || (string)parameters["ACTION"] == GameConstants.FLOW_ACTION_GO_TO_PHOTO_MODE)
			{
				m_UnloadGameOnViewClosed = true;
			}
		}
		
		if(parameters.ContainsKey("ACTION") && (string)parameters["ACTION"] == GameConstants.FLOW_ACTION_GO_TO_BEAD_MAKER)
		{
			m_HideGameOnViewClosed = true;
		}
	}
	
	protected override void OnViewClosed ()
	{
		base.OnViewClosed ();
		
		if(null != m_MainTray)
		{
			// Undoes the hookups made in OnViewLoaded so the shared tray and button stop calling
			// into this closed view.
			m_MainTray.m_TrayStateChangeCallback = null;
			m_MainTray.DestroyScrollData();
			m_MainTray.ScrollItemController.UnregisterObserver(this);
		}

		if(null != PersistantObjetManager.Instance.UI.m_NextButton)
		{
			PersistantObjetManager.Instance.UI.m_NextButton.UnregisterObserver(this);
		}
		
		PersistantObjetManager.Instance.CurrentView = null;
		
		// NOTE: stop all sfx
		AudioManager.Instance.StopVOSFX();
	}
	
	public override void GainFocus(Dictionary<string, object> parameters)
	{
		base.GainFocus(parameters);
		
		// Returning from the store shows the game scene again, which LoseFocus hides when the
		// store popup opens.
		if(parameters.ContainsKey("FROM") && (string)parameters["FROM"] == GameConstants.FLOW_VIEW_STORE)
		{
			PersistantObjetManager.Instance.ShowGameScene();
		}
	}
	
	public override void LoseFocus(Dictionary<string, object> parameters)
	{
		base.LoseFocus(parameters);
		
		if(parameters.ContainsKey("ACTION") && (string)parameters["ACTION"] == GameConstants.FLOW_ACTION_GO_TO_STORE_POPUP)
		{
			PersistantObjetManager.Instance.HideGameScene();
		}
	}
	
	protected override void OnViewOpened()
	{
		base.OnViewOpened ();
		
		m_InactivityTimer.Start();
		
		m_OnViewOpenedVODelayTimer.m_OnDone = PlayOnViewOpenedVO;
		m_OnViewOpenedVODelayTimer.Start(m_OnViewOpenedVODelay);
	}
	
	//***************************************************************//
	// Callback Handlers
	//***************************************************************// 
	public void OnActivityTrayStateChange(TrayController.eTrayState state)
	{
		// A tray event counts only when it matches the current transition; HIDDEN during opening,
		// SHOWN during closing, and any event in other states are ignored.
		if(state == TrayController.eTrayState.HIDDEN && m_StateId == eStateId.CLOSING)
		{
			m_TransitionSequenceCount--;
			
			if(m_TransitionSequenceCount == 0)
			{
				base.StartClosingSequence();
			}
		}
		else if(state == TrayController.eTrayState.SHOWN && m_StateId == eStateId.OPENING)
		{
			m_TransitionSequenceCount--;
			
			if(m_TransitionSequenceCount == 0)
			{
				base.StartOpeningSequence();
			}
		}
	}
	
	//***************************************************************//
	// Helper Functions
	//***************************************************************// 
	protected virtual void GoToNextScene()
	{
		FlowManager.Instance.TriggerAction(NEXT_FLOW_ACTION, null, null);
		PersistantObjetManager.Instance.UI.StopPulseNextButton(true);
	}
	
	//***************************************************************//
	// On Inactivity Handler
	//***************************************************************// 
	protected virtual void OnInactivity()
	{
		// Default handling only restarts the timer, so this repeats every 10 seconds; subclasses
		// override it to react to inactivity.
		m_InactivityTimer.Start();
	}

    /// <summary>
    /// Lets subclasses run the base View closing sequence directly, bypassing the tray handling in
    /// this class's override.
    /// </summary>
    protected void FinishClosingSequence()
    {
        base.StartClosingSequence();
    }
	
    /// <summary>
    /// Lets subclasses run the base View opening sequence directly, bypassing the tray handling in
    /// this class's override.
    /// </summary>
    protected void FinishOpeningSequence()
    {
        base.StartOpeningSequence();
    }	
	
	protected virtual void PlayOnViewOpenedVO()
	{
		// OVERRIDE IN SUBCLASS IF NEEDED
	}
	
	//***************************************************************//
	// Message Handler Functions
	//***************************************************************// 
	public override void OnNotify (ISubject subject, object args)
	{
		base.OnNotify (subject, args);
		
		// IsFired decides whether this notification is a press of the shared next button.
		if(null != PersistantObjetManager.Instance.UI.m_NextButton && PersistantObjetManager.Instance.UI.m_NextButton.IsFired(subject, args))
		{
			GoToNextScene();
		}

		// Any notification from a ScrollItemController counts as user activity and restarts the
		// inactivity countdown.
		if(subject is ScrollItemController)
		{
			m_InactivityTimer.Start();
		}
	}
}
