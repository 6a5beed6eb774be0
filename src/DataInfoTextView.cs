/*
 * Shows an int, string or float on a TextMesh: each UpdateView overload formats its value through
 * the matching virtual FormatData overload, then writes the result to m_TextMesh.text.
 */
using UnityEngine;

public abstract class DataInfoTextView : MonoBehaviour {
    public TextMesh m_TextMesh;

    public virtual void UpdateView(int data) {
        UpdateText(FormatData(data));
    }

    public virtual void UpdateView(string data) {
        UpdateText(FormatData(data));
    }

    public virtual void UpdateView(float data) {
        UpdateText(FormatData(data));
    }

    /// <summary>
    /// Subclasses change how a value is displayed by overriding only the FormatData overloads they
    /// need.
    /// </summary>
    protected virtual string FormatData(int data) {
        return data.ToString();
    }

    protected virtual string FormatData(string data) {
        return data;
    }

    protected virtual string FormatData(float data) {
        return data.ToString();
    }

    private void UpdateText(string text) {
        m_TextMesh.text = text;
    }
}
