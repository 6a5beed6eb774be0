using UnityEngine;

// A TextMesh showing the localized text of a key.
[RequireComponent(typeof(TextMesh))]
public class LocalizedText : MonoBehaviour
{
	//*************//
	// Public
	//*************//
	#region Public
	public void SetKey(string key)
	{
		GetComponent<TextMesh>().text = LocalizationManager.Instance.GetLocalizedString(key);
	}
	#endregion
}
