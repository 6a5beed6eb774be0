/*
 * Takes a TextArea's default text from LocalizationManager, looked up by localizedKey, instead of
 * a fixed string.
 */
using UnityEngine;

public class LocalizedTextArea : TextArea {
    public string localizedKey = string.Empty;

    protected override void LoadDefaultText() {
        m_Text = LocalizationManager.Instance.GetLocalizedString(localizedKey);
        // A null or empty lookup result falls back to the base default text and logs the key.
        if (string.IsNullOrEmpty(m_Text)) {
            base.LoadDefaultText();
            Debug.Log("LocalizedTextArea, LoadDefaultText: " + name + ", invalid key (" + localizedKey  + "), using default text string: " + defaultText);
        }
    }
}
