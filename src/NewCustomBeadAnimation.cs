/*
 * Plays an appear effect over a newly made custom bead: the bead's renderers stay hidden until
 * CustomBeadAppear turns them back on, and a delegate reports when the animation finishes.
 */
using UnityEngine;

public class NewCustomBeadAnimation : MonoBehaviour
{
    private const string BEAD_APPEARS_SFX = "EVMEVANJP_SFX_Bead_Appears";

    private GameObject m_NewCustomBead;
    /// <summary>
    /// Hides every renderer under the bead, then makes this object a child of the bead at its
    /// origin with unit scale. The value must not be null.
    /// </summary>
    public GameObject NewCustomBead
    {
        set
        {
            m_NewCustomBead = value;
            foreach (Renderer r in m_NewCustomBead.GetComponentsInChildren<Renderer>())
            {
                r.enabled = false;
            }
            
            transform.parent = m_NewCustomBead.transform;
            transform.localScale = Vector3.one;
            transform.localPosition = Vector3.zero;
            
        }
    }

    public delegate void OnAnimationComplete();
    public OnAnimationComplete m_OnAnimationComplete = null;

    /// <summary>
    /// Plays the appear sound, activates this object and plays its legacy Animation component when
    /// it has one.
    /// </summary>
    public void PlayAnimation()
    {
        AudioManager.Instance.PlaySFX(BEAD_APPEARS_SFX, false, 0f);

        gameObject.SetActive(true);
        if(null != gameObject.animation)
        {
            gameObject.animation.Play();
        }
    }

    /// <summary>
    /// Turns back on the renderers that the NewCustomBead setter hid, if a bead was set.
    /// </summary>
    void CustomBeadAppear()
    {
        if(null != m_NewCustomBead)
        {
            foreach (Renderer r in m_NewCustomBead.GetComponentsInChildren<Renderer>())
            {
                r.enabled = true;
            }
        }
    }

    /// <summary>
    /// Calls the completion delegate only when one has been assigned.
    /// </summary>
    void AnimationComplete()
    {
        if(m_OnAnimationComplete != null)
        {
            m_OnAnimationComplete();
        }
    }
}
