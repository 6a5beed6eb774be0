/*
 * Extends the scroll list's highlighting so the selected item gets a shared highlight object moved
 * under it and, optionally, a preset local pose that is undone when it is unhighlighted. Only one
 * previous pose is stored, so each highlight should be followed by an unhighlight of that same
 * item before another item is highlighted.
 */
using UnityEngine;
public class CustomScrollData : ScrollData
{
    public GameObject m_SelectedHighlight = null;

    public Transform m_SelectedTransform = null;
    public Transform m_PreviousTransform = null;

    protected override void HighlightData( ScrollDataItem dataItem )
    {
        base.HighlightData( dataItem );

        if (null != m_SelectedHighlight)
        {
            m_SelectedHighlight.SetActive(true);
            // The scale is captured before reparenting because setting parent this way keeps the
            // world transform and rewrites localScale, so it is put back afterwards.
            Vector3 scale = m_SelectedHighlight.transform.localScale;
            m_SelectedHighlight.transform.parent = dataItem.m_ToBeDisplayed.transform;
            // Centers the highlight on the item in x and y while keeping its own depth.
            m_SelectedHighlight.transform.localPosition = new Vector3(0, 0, m_SelectedHighlight.transform.localPosition.z);
            m_SelectedHighlight.transform.localScale = scale;
        }

        if (null != m_SelectedTransform)
        {
            // m_PreviousTransform must be assigned whenever m_SelectedTransform is, because it
            // holds the item's pose from before highlighting.
            m_PreviousTransform.localPosition = dataItem.m_ToBeDisplayed.transform.localPosition;
            m_PreviousTransform.localScale = dataItem.m_ToBeDisplayed.transform.localScale;
            m_PreviousTransform.localEulerAngles = dataItem.m_ToBeDisplayed.transform.localEulerAngles;

            dataItem.m_ToBeDisplayed.transform.localPosition = m_SelectedTransform.localPosition;
            dataItem.m_ToBeDisplayed.transform.localScale = m_SelectedTransform.localScale;
            dataItem.m_ToBeDisplayed.transform.localEulerAngles = m_SelectedTransform.localEulerAngles;
        }
    }

    protected override void UnhighlightData( ScrollDataItem dataItem )
    {
        base.UnhighlightData( dataItem );

        if (null != m_SelectedTransform)
        {
            // Restores the pose that HighlightData saved.
            dataItem.m_ToBeDisplayed.transform.localPosition = m_PreviousTransform.localPosition;
            dataItem.m_ToBeDisplayed.transform.localScale = m_PreviousTransform.localScale;
            dataItem.m_ToBeDisplayed.transform.localEulerAngles = m_PreviousTransform.localEulerAngles;
        }
    }
}
