using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Moves between the views of the game by the flow table (Resources/Flow): for each view key its prefab path and,
// for each action triggered from it, the next view ("view", opened as a popup over it when "popup" is true)
// or a return ("back": the popup closes and the view below gains the focus, a view returns to the one it came from).
// Actions triggered with no current view are looked up under the key START.
public class FlowManager : MonoBehaviour
{
	private class FlowStep
	{
		public View m_View;
		public string m_From;
	}

	private class PendingAction
	{
		public string m_Action;
		public Dictionary<string, object> m_Parameters;
		public View m_From;
	}

	//*************//
	// Variables
	//*************//
	#region Variables

	private const string FLOW_TABLE_PATH = "Flow";
	private const string START_KEY = "START";

	private static FlowManager m_Instance = null;

	private Hashtable m_Table = null;
	// The open views: the screen first, its popups above it
	private List<FlowStep> m_Steps = new List<FlowStep>();
	private List<PendingAction> m_PendingActions = new List<PendingAction>();
	private bool m_IsRunning = false;

	#endregion

	//*************//
	// Properties
	//*************//
	#region Properties

	public static FlowManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				new GameObject("FlowManager").AddComponent<FlowManager>();
			}
			return m_Instance;
		}
	}

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public View CurrentView
	{
		get { return m_Steps.Count > 0 ? m_Steps[m_Steps.Count - 1].m_View : null; }
	}

	#endregion

	//*************//
	// Unity Functions
	//*************//
	#region Unity Functions

	private void Awake()
	{
		m_Instance = this;
		m_Table = (Hashtable)MiniJSON.jsonDecode((Resources.Load(FLOW_TABLE_PATH) as TextAsset).text);
	}

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	// Actions run one after the other; one triggered while another runs waits for it, and is dropped if its view is gone by then.
	public void TriggerAction(string action, Dictionary<string, object> parameters = null, object sender = null)
	{
		PendingAction pending = new PendingAction();
		pending.m_Action = action;
		pending.m_Parameters = parameters;
		pending.m_From = CurrentView;
		m_PendingActions.Add(pending);

		if (!m_IsRunning)
		{
			m_IsRunning = true;
			StartCoroutine(RunActions());
		}
	}

	private IEnumerator RunActions()
	{
		while (m_PendingActions.Count > 0)
		{
			PendingAction pending = m_PendingActions[0];
			m_PendingActions.RemoveAt(0);

			View current = CurrentView;
			string fromKey = current != null ? current.Key : START_KEY;
			Hashtable viewEntry = m_Table[fromKey] as Hashtable;
			Hashtable actions = viewEntry != null ? viewEntry["actions"] as Hashtable : null;
			Hashtable entry = actions != null ? actions[pending.m_Action] as Hashtable : null;
			bool back = entry != null && true.Equals(entry["back"]);
			bool closesPopup = back && m_Steps.Count > 1;
			string nextKey = entry == null || closesPopup ? null : (back ? m_Steps[0].m_From : (string)entry["view"]);
			GameObject prefab = nextKey != null ? LoadPrefab(nextKey) : null;
			if (pending.m_From != current || entry == null || (nextKey != null && prefab == null))
			{
				Debug.Log("FlowManager: no flow for action " + pending.m_Action + " from " + fromKey);
				continue;
			}
			Debug.Log("FlowManager: " + pending.m_Action + " from " + fromKey + " to " + (closesPopup ? m_Steps[m_Steps.Count - 2].m_View.Key : nextKey));

			Dictionary<string, object> parameters = pending.m_Parameters != null ? new Dictionary<string, object>(pending.m_Parameters) : new Dictionary<string, object>();
			parameters["ACTION"] = pending.m_Action;

			if (true.Equals(entry["popup"]))
			{
				current.LoseFocus(parameters);
			}
			else
			{
				// A replaced view (with its popups) closes completely before the next one loads; a return closes the current one only
				int first = back ? m_Steps.Count - 1 : 0;
				for (int i = m_Steps.Count - 1; i >= first; --i)
				{
					View view = m_Steps[i].m_View;
					view.CloseView(parameters);
					while (view != null)
					{
						yield return null;
					}
				}
				m_Steps.RemoveRange(first, m_Steps.Count - first);
			}

			parameters["FROM"] = fromKey;
			if (closesPopup)
			{
				CurrentView.GainFocus(parameters);
				continue;
			}

			FlowStep next = new FlowStep();
			next.m_From = fromKey;
			next.m_View = (Instantiate(prefab) as GameObject).GetComponent<View>();
			next.m_View.Key = nextKey;
			m_Steps.Add(next);
			next.m_View.OnViewLoaded(parameters);
			yield return null;
			next.m_View.OpenView(parameters);
		}

		m_IsRunning = false;
	}

	private GameObject LoadPrefab(string viewKey)
	{
		Hashtable viewEntry = m_Table[viewKey] as Hashtable;
		string path = viewEntry != null ? viewEntry["prefab"] as string : null;
		return path != null ? Resources.Load(path) as GameObject : null;
	}

	#endregion
}
