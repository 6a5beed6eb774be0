/*
 * Mirrors the child sprite horizontally whenever the bead's up vector crosses the x = y diagonal,
 * skipping frames while paused. For example, an up vector of (0.8,0.6) flips it, and the flag
 * keeps the flip from repeating.
 */
using UnityEngine;

public class MirrorBead : StaticBead
{
    private bool m_IsFlipped = false;
    
    protected void Update()
    {
        if(PauseManager.Instance.IsPaused)
        {
            return;
        }
        BudgeSprite sprite = gameObject.GetComponentInChildren<BudgeSprite>();
        if(transform.up.x > transform.up.y && !m_IsFlipped || transform.up.x < transform.up.y && m_IsFlipped)
        {
            m_IsFlipped = !m_IsFlipped;
            sprite.transform.localScale = new Vector3(-1 * sprite.transform.localScale.x, sprite.transform.localScale.y, sprite.transform.localScale.z);   
            sprite.transform.localPosition = new Vector3(-1 * sprite.transform.localPosition.x, sprite.transform.localPosition.y, sprite.transform.localPosition.z);
        }
    }
}
