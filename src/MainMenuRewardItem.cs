/*
 * Shows one reward slot on the main menu: a static gift box while the reward at m_RewardIndex is
 * locked, or the unlocked reward's prefab placed inside m_RewardItemContainer. Awake checks the
 * prefab's references, hides the box animation and calls RefreshState. RefreshState reads unlock
 * counts and NewMainMenuRewardedItems from RewardItemManager. For an unlocked reward it loads the
 * prefab from Resources by ID, instantiates it once, scales it to a box collider and flattens it
 * to z zero. PlayRewardAnimation plays the box clip with a sound, then a coroutine plays the "end"
 * clip after the first clip's length.
 */
using UnityEngine;
using System.Collections;
using LandanoStudios.Extensions;

public class MainMenuRewardItem : MonoBehaviour
{
    /// <summary>
    /// Passed to AudioManager.PlaySFX when the box animation starts.
    /// </summary>
    private const string REWARD_ANIMATION_SFX_PATH = "EVMEVANJP_SFX_PressentBox_Being_Open";

    /// <summary>
    /// Zero-based slot position within the rewards for m_RewardKey; the slot counts as unlocked
    /// once the unlocked count exceeds it, e.g. index 2 needs at least 3 unlocked.
    /// </summary>
    public int m_RewardIndex;
    public string m_RewardKey = string.Empty;
    public GameObject m_RewardItemContainer;
    public GameObject m_GiftBoxContainer;
    /// <summary>
    /// Optional; every use is null-checked, and PlayEndAnimation only runs after
    /// PlayRewardAnimation has checked it.
    /// </summary>
    public Animation m_BoxAnimation;
    public GameObject m_BoxStatic;

    /// <summary>
    /// Optional button whose m_SpritesToColour list receives the sprite shown in this slot, added
    /// at most once.
    /// </summary>
    [SerializeField]
    private UIColouredButton m_ColouredButton;

    protected void Awake()
    {
        //Reward item materials and meshrenderers not handled
        if (null == m_RewardItemContainer || string.IsNullOrEmpty(m_RewardKey) || null == m_BoxStatic)
        {
            // Returning here skips the initial RefreshState call.
            Debug.LogWarning("MainMenuRewardItem: Bad bad bad prefab");
            return;
        }
        if (null != m_BoxAnimation)
        {
            // Starts hidden; RefreshState shows it for rewards listed in NewMainMenuRewardedItems,
            // and PlayRewardAnimation shows it before playing.
            m_BoxAnimation.gameObject.SetActive(false);
        }
        RefreshState();
    }

    public void RefreshState()
    {

        // Unlocked when more rewards are unlocked for this key than this slot's index; otherwise
        // the else branch shows the static box.
        if (RewardItemManager.Instance.GetRewardsUnlockedCount(m_RewardKey) > m_RewardIndex)
        {
            string rewardID = RewardItemManager.Instance.GetRewardID(m_RewardKey, m_RewardIndex);
            bool hasAnimated = RewardItemManager.Instance.NewMainMenuRewardedItems.Contains(rewardID);

            // Reward ID absent from NewMainMenuRewardedItems: the static box is hidden and the
            // container sits at this object's origin with unit scale.
            if (!hasAnimated)
            {
                m_BoxStatic.gameObject.SetActive(false);
                //Move item outside container to be attached to new parent
                m_RewardItemContainer.transform.parent = this.transform;
                m_RewardItemContainer.transform.localPosition = Vector3.zero;
                m_RewardItemContainer.transform.localScale = Vector3.one;
            }
            else
            {
                // Reward ID present in the list: the animated box is shown and the static box is
                // reparented under m_GiftBoxContainer.
                if (null != m_BoxAnimation)
                {
                    m_BoxAnimation.gameObject.SetActive(true);
                }
                m_BoxStatic.gameObject.transform.parent = m_GiftBoxContainer.transform;
            }

            // Magic numbers, we have obnly one child being transform
            if (m_RewardItemContainer.GetComponentsInChildren<Transform>(true).Length == 1)
            {
                GameObject rewardPrefab = LoadRewardPrefab(rewardID);

                if (null != rewardPrefab)
                {
                    GameObject rewardObj = Instantiate(rewardPrefab) as GameObject;

                    rewardObj.transform.parent = m_RewardItemContainer.transform;
                    rewardObj.transform.localPosition = Vector3.zero;
                    rewardObj.transform.localEulerAngles = Vector3.zero;

                    // The prefab must carry a StaticBead; its necklace collider drives the fit
                    // scaling.
                    BoxCollider rewardItemCollider = rewardObj.GetComponent<StaticBead>().m_BeadNecklaceCollider;
                    float scaleFactor = 1;

                    //both must be Boxcoliders or no scaling will be applied
                    if (rewardItemCollider != null)
                    {
                        // The reward collider's larger axis is matched to the same axis of the
                        // static box collider, or of this object's collider when the box has none.
                        // Example: reward size (4, 2) and box size (2, 3) give 2 / 4 = 0.5.
                        if (m_BoxStatic.collider as BoxCollider != null)
                        {
                            BoxCollider mainMenuCollider = m_BoxStatic.collider as BoxCollider;

                            scaleFactor = rewardItemCollider.size.x > rewardItemCollider.size.y
                                              ? mainMenuCollider.size.x/rewardItemCollider.size.x
                                              : mainMenuCollider.size.y/rewardItemCollider.size.y; 
                            rewardObj.transform.localScale = Vector3.one*scaleFactor;
                        }
                        else if (this.collider as BoxCollider != null)
                        {
                            BoxCollider mainMenuCollider = this.collider as BoxCollider;

                            scaleFactor = rewardItemCollider.size.x > rewardItemCollider.size.y
                                              ? mainMenuCollider.size.x/rewardItemCollider.size.x
                                              : mainMenuCollider.size.y/rewardItemCollider.size.y;
                            rewardObj.transform.localScale = Vector3.one*scaleFactor;
                        }
                    }

                    // Zeroes local z on the reward root and every child, keeping x and y.
                    foreach (Transform t in rewardObj.GetComponentsInChildren<Transform>(true))
                    {
                        t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, 0);
                    }

                    rewardPrefab = null;

                    // Registers the first LandanoSprite found, and only if not already listed.
                    if(null != m_ColouredButton && !m_ColouredButton.m_SpritesToColour.Contains(rewardObj.GetComponentInChildren<LandanoSprite>()))
                    {
                        m_ColouredButton.m_SpritesToColour.Add(rewardObj.GetComponentInChildren<LandanoSprite>());
                    }
                }
            }
        }
        else
        {
            // Locked slot: the static box is shown and its sprite is registered the same once-only
            // way.
            m_BoxStatic.gameObject.SetActive(true);
            if(null != m_ColouredButton && !m_ColouredButton.m_SpritesToColour.Contains(m_BoxStatic.GetComponentInChildren<LandanoSprite>()))
            {
                m_ColouredButton.m_SpritesToColour.Add(m_BoxStatic.GetComponentInChildren<LandanoSprite>());
            }
        }
    }

    /// <summary>
    /// Also runnable from the component's context menu in the editor; does nothing without a box
    /// animation.
    /// </summary>
    [ContextMenu("PlayRewardItem")]
    public void PlayRewardAnimation()
    {
        if (null != m_BoxAnimation)
        {
            m_BoxAnimation.gameObject.SetActive(true);
            m_BoxAnimation.Play();
            this.StartStoppableCoroutine(PlayEndAnimation(), true);
            AudioManager.Instance.PlaySFX(REWARD_ANIMATION_SFX_PATH);
        }
    }
    
    /// <summary>
    /// Path is the constant prefix followed directly by the reward ID; the result is null when
    /// nothing loads or the asset is not a GameObject, which RefreshState checks.
    /// </summary>
    private GameObject LoadRewardPrefab(string rewardID)
    {
        return Resources.Load(GameConstants.REWARD_ITEM_PREFAB_PATH + rewardID) as GameObject;
    }

    private IEnumerator PlayEndAnimation()
    {
        // Waits the default clip's length, so "end" starts once the opening clip has finished at
        // normal speed.
        yield return new WaitForSeconds(m_BoxAnimation.clip.length);
        m_BoxAnimation.Play("end");
    }
}
