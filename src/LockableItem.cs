/*
 * Shows a scroll list item as locked, unlocked or reward, and updates its look to match. Awake
 * subscribes to the store's purchase and restore events, finds the ScrollDataItem, derives the
 * pack name if none is set, and calls UpdateIcon; each store event runs UpdateIcon again.
 * UpdateIcon asks IsPackUnlocked, then dims the item and swaps button sprites, or restores full
 * alpha, hides the icon and, for reward items, shows a star or a gift box. m_Icon is the one icon
 * object that SetAsIcon reuses, replaces or creates.
 */
using UnityEngine;
using System.Collections.Generic;

public class LockableItem : MonoBehaviour
{
    public const string LOCK_PREFAB = "Prefabs/LockIcon";
    /// <summary>
    /// Default local position of a new icon relative to its parent: x 30, y 40, z -3.
    /// </summary>
    private static Vector3 DEFAULT_OFFSET = new Vector3(30.0f, 40.0f, -3.0f);
    public const string UNREWARDED_PREFAB = "Prefabs/ClosedGiftBox";
    public const string STAR_PREFAB = "Prefabs/StarIcon";
    /// <summary>
    /// Alpha given to a locked item's renderers and, for locked rewards, to the gift box's
    /// renderers.
    /// </summary>
    private const float LOCKED_TRANSPARENCY_ALPHA = 0.3f;

    public string m_PackName;
    public Color m_UnrewardedSilhouetteColour = Color.white; // i didnt know where to put this, so come here
    public Vector3 m_IconOffset = DEFAULT_OFFSET;
    /// <summary>
    /// Multiplies a prefab's own local scale when SetAsIcon is called with scale true; 0.5 halves
    /// it.
    /// </summary>
    protected float m_IconScaleFactor = 0.5f;
    [SerializeField]
    private bool m_UseTransparency = true;
    public Shader m_SilhouetteShader;
	public bool m_UseLockIcon = false;
	public UIButton m_Button;
	/// <summary>
	/// SetTransparency skips this renderer, so the button keeps its colour.
	/// </summary>
	public Renderer m_ButtonRenderer = null;
	public string m_UnlockedButtonUpSpriteName;
	public string m_UnlockedButtonDownSpriteName;
	public string m_LockedButtonUpSpriteName;
	public string m_LockedButtonDownSpriteName;

    /// <summary>
    /// The single lock, star or gift box object; after SetAsReward it is also the displayed item.
    /// </summary>
    private GameObject m_Icon;
    private ScrollDataItem m_ScrollDataItem;

    void Awake()
    {
		// register callbacks for purchase and restore
		InAppStore.Instance.m_PurchaseSucceeded += HandleOnPurchaseSucceeded;
		InAppStore.Instance.m_RestoreSucceeded += HandleOnRestoreSucceeded;
        // GetComponentInChildren also checks this object itself, so the ScrollDataItem may sit
        // here.
        m_ScrollDataItem = GetComponentInChildren<ScrollDataItem>();

        if (string.IsNullOrEmpty(m_PackName))
        {
            // if it doesnt have already a pack allocated we can deduce it from the item
            UpdatePackName();
        }

        UpdateIcon();
    }

    void OnDestroy()
    {
        // remove callbacks for purchase and restore
        if (!InAppStore.IsInstanceNull)
        {
            InAppStore.Instance.m_PurchaseSucceeded -= HandleOnPurchaseSucceeded;
            InAppStore.Instance.m_RestoreSucceeded -= HandleOnRestoreSucceeded;
        }
        m_Icon = null;
        m_ScrollDataItem = null;
    }

    public void UpdatePackName()
    {
        // The pack is turned to text with ToString; IsPackUnlocked then passes that text to the
        // store as a product name.
        m_PackName = PackDefinition.Instance.GetPackForItem(m_ScrollDataItem.m_ItemId).ToString();
    }

    public void UpdateIcon()
    {
        if (m_Icon == null)
        {
            // Inactive children are searched too, and if several icon prefabs exist the last one
            // found is kept.
            Transform[] allChildren = m_ScrollDataItem.m_ToBeDisplayed.gameObject.GetComponentsInChildren<Transform>(true);
            foreach (Transform child in allChildren)
            {
                if (child.gameObject.IsIconPrefab())
                {
                    m_Icon = child.gameObject;
                }
            }
        }
        if (IsPackUnlocked(m_PackName))
        {
            SetAsUnlocked();
            // SetAsUnlocked has just hidden m_Icon; SetAsIcon reactivates it when it is already
            // the star, so repeat calls keep one star.
            if (m_ScrollDataItem != null && RewardItemManager.Instance.IsItemReward(m_ScrollDataItem.m_ItemId))
            {
                // An earned reward gets a scaled star over the item; an unearned one is replaced
                // by the gift box.
                if (RewardItemManager.Instance.IsItemRewardAndUnlocked(m_ScrollDataItem.m_ItemId))
                {
                    SetAsIcon(ref m_Icon, STAR_PREFAB, true);
                }
                else
                {
                    SetAsReward();
                }
            }
        }
        else
        {
            SetAsLocked();
        }
    }

    public void SetAsLocked()
    {
        SetTransparency(LOCKED_TRANSPARENCY_ALPHA);

		// SetTransparency ran on the old displayed item, which SetAsReward replaces, so the gift
		// box's renderers are dimmed here, keeping their own RGB.
		if (RewardItemManager.Instance.IsItemReward(m_ScrollDataItem.m_ItemId))
		{
			SetAsReward();
			
			var allIconRenderers = m_Icon.GetComponentsInChildren<Renderer>(true);
			foreach (Renderer renderer in allIconRenderers)
			{
				renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, LOCKED_TRANSPARENCY_ALPHA);
			}
		}
        // add lock icon in front of the item
        else if (m_UseLockIcon)
        {
			// The lock icon is scaled by m_IconScaleFactor.
			SetAsIcon(ref m_Icon, LOCK_PREFAB, true);
        }

		// set button sprites
		if (null != m_Button)
		{
			// Only the sprite names change; m_IsEnabled is passed back to SetEnabled as it is.
			m_Button.m_ButtonUpSpriteName = m_LockedButtonUpSpriteName;
			m_Button.m_ButtonDownSpriteName = m_LockedButtonDownSpriteName;

			m_Button.SetEnabled( m_Button.m_IsEnabled );
		}
    }

    public void SetAsUnlocked()
    {
        SetTransparency(1.0f);

        // hide lock icon in front of the item
        if (m_Icon != null)
        {
            // Deactivated rather than destroyed, so SetAsIcon can reactivate the same object
            // later.
            m_Icon.SetActive(false);
        }

		// set button sprites
		if (null != m_Button)
		{
			m_Button.m_ButtonUpSpriteName = m_UnlockedButtonUpSpriteName;
			m_Button.m_ButtonDownSpriteName = m_UnlockedButtonDownSpriteName;

			m_Button.SetEnabled( m_Button.m_IsEnabled );
		}
    }

    public void SetAsReward()
    {
        // add reward icon in front of the item
        SetAsIcon(ref m_Icon, UNREWARDED_PREFAB);
        // Layer 0 is Unity's Default layer, unlike the GUI layer SetAsIcon gives new icons.
        m_Icon.layer = 0;

        // setting new icon owner
        m_Icon.transform.parent = m_ScrollDataItem.m_ToBeDisplayed.transform.parent;
        // Puts the collider's centre on the parent's origin: a centre of (0,5,0) gives a position
        // of (0,-5,0). The prefab needs a BoxCollider for this cast.
        m_Icon.transform.localPosition = -((BoxCollider)m_Icon.collider).center;
        // On a second call the box is already the displayed item and must not be destroyed.
        if (m_ScrollDataItem.m_ToBeDisplayed != m_Icon)
        {
            Destroy(m_ScrollDataItem.m_ToBeDisplayed.gameObject);
        }
        // From here on, SetTransparency and UpdateIcon work on the gift box as the displayed item.
        m_ScrollDataItem.m_ToBeDisplayed = m_Icon;

        // recognizing what activity the reward belongs to
        string rewardKey = RewardItemManager.Instance.GetRewardKey(m_ScrollDataItem.m_ItemId);
        if (!string.IsNullOrEmpty(rewardKey))
        {
            // Every activity whose key matches sets the palette; if several match, the last one
            // wins.
            foreach (GameConstants.eActivityType eActType in GameConstants.REWARD_KEYS.Keys)
            {
                if (GameConstants.REWARD_KEYS[eActType] == rewardKey)
                {
                    Colouring iconColouring = m_Icon.GetComponent<Colouring>();
                    if (null != iconColouring)
                    {
                        iconColouring.Palette = GameConstants.ACTIVITY_COLOURS[eActType];
                    }
                }
            }
        }
    }

    public static bool IsItemUnlocked(string itemId)
    {
        string itemPackName = PackDefinition.Instance.GetPackForItem(itemId).ToString();
        bool isUnlocked = false;
        // An item counts as unlocked only if its pack name is non-empty and IsPackUnlocked agrees.
        if (!string.IsNullOrEmpty(itemPackName) && IsPackUnlocked(itemPackName))
        {
            isUnlocked = true;
        }
        return isUnlocked;
    }

    public static bool IsPackUnlocked(string packName)
    {
        // Each check below can only set the result to true; none resets it to false.
        bool packUnlocked = false;
        if (InAppStore.Instance.IsProductUnlocked(packName) ||
            PackDefinition.Instance.IsPackFree(packName))
        {
            packUnlocked = true;
        }
        // can obtain everything when there is no store active
        if (InAppStore.Instance.GetProduct(packName) == null)
        {
            packUnlocked = true;
        }
        // check if item is unlockable by unlock_everything
        if (InAppStore.Instance.IsProductUnlocked("UnlockEverything") &&
            (InAppStore.Instance.GetUnlockableProduct("UnlockEverything")).ProductNamesToUnlock.Contains(packName))
        {
            packUnlocked = true;
        }
        // Check for the edge case in which the latest pack doesn't belong to the bundle
        bool allPacksUnlocked = true;
        // Owning every non-free paid pack unlocks any pack, even one the bundle omits. For packs A
        // free, B owned and C not owned, the loop stops at C with false. If PAID_PACKS is empty or
        // all free, this stays true and every pack is unlocked.
        foreach (PackDefinitionData packData in GameConstants.PAID_PACKS)
        {
            string packString = packData.ToString();
            if (PackDefinition.Instance.IsPackFree(packString) == false)
            {
                allPacksUnlocked = InAppStore.Instance.IsProductUnlocked(packString);
                if (allPacksUnlocked == false)
                {
                    break;
                }
            }
        }
        if (packUnlocked || allPacksUnlocked)
        {
            packUnlocked = true;
        }
        return packUnlocked;
    }

    private void SetAsIcon(ref GameObject instance, string prefabPath, bool scale = false)
    {
        UnityEngine.Object prefab = Resources.Load(prefabPath);
        if (instance != null)
        {
            // Clone names carry the prefab name, e.g. "StarIcon(Clone)", so a matching instance is
            // just reactivated and keeps its position and scale.
            if (instance.name.Contains(prefab.name))
            {
                instance.SetActive(true);
            }
            else
            {
                // the gift box shown in place of the item stays: the new icon goes on it
                if (m_ScrollDataItem != null && m_ScrollDataItem.m_ToBeDisplayed == instance)
                    instance.SetActive(true);
                else
                    Destroy(instance);
                // Clearing the reference makes a new instance below; a gift box that is the
                // displayed item stays active underneath it.
                instance = null;
            }
        }
        if (instance == null)
        {
            instance = Instantiate(prefab) as GameObject;

            if (m_ScrollDataItem != null)
                instance.transform.parent = m_ScrollDataItem.m_ToBeDisplayed.transform;
            else
                instance.transform.parent = transform;

            instance.transform.localPosition = m_IconOffset;
            // With scale false the prefab's own scale is ignored and set to one.
            instance.transform.localScale = scale ? m_IconScaleFactor * instance.transform.localScale : Vector3.one;
            instance.gameObject.layer = LayerMask.NameToLayer("GUI");
        }
    }

    // purchase and restore callbacks
    private void HandleOnPurchaseSucceeded(string productName)
    {
        // The product name is ignored; the whole lock state is worked out again.
        UpdateIcon();
    }
    private void HandleOnRestoreSucceeded(List<string> productNames)
    {
        UpdateIcon();
    }

    private void SetTransparency(float alpha)
    {
        // in debug of style, this should be false because the material has issues with the transparent sorting queue reporting issues of invisibility
        if (!m_UseTransparency)
            return;

        GameObject displayedItem = gameObject;
        // ScrollDataItem is looked for only on this object; without one, this object's own
        // renderers are tinted.
        if (gameObject.GetComponent<ScrollDataItem>() != null)
            displayedItem = gameObject.GetComponent<ScrollDataItem>().m_ToBeDisplayed;
        var itemRenderers = displayedItem.GetComponentsInChildren<Renderer>(true);
        foreach (Renderer itemRenderer in itemRenderers)
        {
            // Icon prefabs and the button renderer keep their alpha.
            if (itemRenderer.material != null && !itemRenderer.gameObject.IsIconPrefab() && itemRenderer != m_ButtonRenderer)
            {
                // The colour's RGB is set to white along with the alpha.
                itemRenderer.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, alpha));
            }
        }
    }

    private void SetShaderAndColour(Shader shader, Color color)
    {
        GameObject displayedItem = gameObject;
        if (gameObject.GetComponent<ScrollDataItem>() != null)
            displayedItem = gameObject.GetComponent<ScrollDataItem>().m_ToBeDisplayed;
        var itemRenderers = displayedItem.GetComponentsInChildren<Renderer>(true);
        foreach (Renderer itemRenderer in itemRenderers)
        {
            // Unlike SetTransparency, the button renderer is not excluded here.
            if (itemRenderer.material != null && !itemRenderer.gameObject.IsIconPrefab())
            {
                itemRenderer.material.shader = m_SilhouetteShader;
                itemRenderer.material.SetColor("_Color", m_UnrewardedSilhouetteColour);
            }
        }
    }
}
