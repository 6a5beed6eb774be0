using UnityEngine;

// A text shown through the TextMesh of its object: the default text, unless a subclass loads another.
[RequireComponent(typeof(TextMesh))]
public class TextArea : MonoBehaviour
{
	//*************//
	// Variables
	//*************//
	#region Variables
	public string defaultText = string.Empty;
	protected string m_Text = string.Empty;
	#endregion

	//*************//
	// Monobehaviour Callbacks
	//*************//
	#region Monobehaviour Callbacks
	private void Start()
	{
		LoadDefaultText();
		GetComponent<TextMesh>().text = m_Text;
	}
	#endregion

	//*************//
	// Protected
	//*************//
	#region Protected
	protected virtual void LoadDefaultText()
	{
		m_Text = defaultText;
	}
	#endregion
}
