/*
 * Runs a trash confirmation widget. It keeps one copy of an item under an anchor, plays confirm,
 * cancel or idle clips on the attached animation and passes animation events on to a callback.
 * Awake gives the OK and cancel button sprites a clip shader and sets their outer edges.
 * UpdateClipWidthPositions then sets their inner edges to the home button's x, so it must be
 * called again whenever the home button moves.
 */
using UnityEngine;

public class Trash : MonoBehaviour
{
    const string CONFIRM_ANIMATION_NAME = "Trash_confirm_push";
    const string CANCEL_ANIMATION_NAME = "Trash_decline_push";
    const string IDLE_ANIMATION_NAME = "beads_in_trash_idle";

    public HomeButton m_HomeButton;
    public UIButton m_OkButton;
    public UIButton m_CancelButton;
    public Transform m_DeleteItemAnchor;
    public Shader m_ClipWidthShader;
    
    public delegate void AnimationCallback();
    public AnimationCallback m_AnimationCallback;
    
    //! Our currently instantiated item to delete.
    protected GameObject m_ItemToDelete;

    public GameObject ItemToDelete
    {
        get { return m_ItemToDelete; }
    }

    protected void Awake()
    {
        // Reading renderer.material gives each button its own material instance, so these shader
        // and clip settings do not reach other sprites that share the material.
        Material okMaterial = m_OkButton.GetComponentInChildren<BudgeSprite>().renderer.material;
        Material cancelMaterial = m_CancelButton.GetComponentInChildren<BudgeSprite>().renderer.material;

        okMaterial.shader = m_ClipWidthShader;
        okMaterial.SetFloat("_PositionRight", 384);

        cancelMaterial.shader = m_ClipWidthShader;
        cancelMaterial.SetFloat("_PositionLeft", -384);

        UpdateClipWidthPositions();
    }

    public void UpdateClipWidthPositions()
    {
        // The OK sprite ends up clipped from the home button's world x to 384, and the cancel
        // sprite from -384 to that x.
        m_OkButton.GetComponentInChildren<BudgeSprite>().renderer.material.SetFloat("_PositionLeft", m_HomeButton.transform.position.x);
        m_CancelButton.GetComponentInChildren<BudgeSprite>().renderer.material.SetFloat("_PositionRight", m_HomeButton.transform.position.x);
    }

    //! Instantiates item and places it in slot, also removes all other instantiated objects.
    public void PlaceItemToDelete(GameObject item)
    {
        // Removing first keeps at most one copy alive under the anchor.
        RemoveItemToDelete();
        
        m_ItemToDelete = Instantiate(item) as GameObject;
        m_ItemToDelete.transform.parent = m_DeleteItemAnchor;
        // Zeroing the local transform snaps the copy onto the anchor, whatever the prefab's own
        // transform is.
        m_ItemToDelete.transform.localPosition = Vector3.zero;
        m_ItemToDelete.transform.localEulerAngles = Vector3.zero;
        m_ItemToDelete.transform.localScale = Vector3.one;
    }

    //! Cleans up instantiated item.
    public void RemoveItemToDelete()
    {
        if (null != m_ItemToDelete)
        {
            Destroy(m_ItemToDelete);
            // Clearing the reference turns a repeated call into a no-op.
            m_ItemToDelete = null;
        }
    }

    public void PlayConfirmAnimation()
    {
        // With no animation component attached, this call and the other play calls do nothing.
        if (null != animation)
        {
            animation.Play(CONFIRM_ANIMATION_NAME);
        }
    }

    public void PlayCancelAnimation()
    {
        if (null != animation)
        {
            animation.Play(CANCEL_ANIMATION_NAME);
        }
    }

    public void PlayIdleAnimation()
    {
        if (null != animation)
        {
            animation.Play(IDLE_ANIMATION_NAME);
        }
    }

    void OnAnimationEventNoParam()
    {
        // With no callback assigned, the event is ignored.
        if(m_AnimationCallback != null)
        {
            m_AnimationCallback();
        }
    }
}
