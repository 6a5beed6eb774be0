/*
 * Tracks unlockable rewards grouped by key. Each key maps to an ordered list of item ids, and a
 * saved counter per key says how many of the first items in that list are unlocked, so rewards
 * unlock front to back. Definitions come from the data server's JSON, and Load rebuilds both maps
 * from it plus the saved counters. Unlocking also records ids in two "recently rewarded" lists;
 * only the tray list is saved, as a JSON array string. Initialize must be called before the other
 * members, since the maps stay empty until Load runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;

public class RewardItemManager
{
    private const string REWARD_ITEMS_FILE_KEY = "RewardItems";
    private const string SAVE_MANAGER_PREFIX_KEY = "Rewards_";
    private const string SAVE_MANAGER_NEW_TRAY_REWARDS_KEY = "NewRewardsTray";
    private RewardItemManager()
    {
    }
    private static RewardItemManager m_Instance = null;
    public static bool IsInstanceNull
    {
        get
        {
            return m_Instance == null;
        }
    }
    public static RewardItemManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new RewardItemManager();
            }
            return m_Instance;
        }
    }

    private JSONFile m_DefinitionFile = null;
    private Dictionary<string, List<string>> m_RewardItems = new Dictionary<string, List<string>>();
    /// <summary>
    /// Per key, how many rewards from the start of its list are unlocked; for example, 2 means
    /// indices 0 and 1.
    /// </summary>
    private Dictionary<string, int> m_UnlockRewardsNumber = new Dictionary<string, int>();
    private List<string> m_RecentTrayItemsRewarded = new List<string>();
    /// <summary>
    /// Held only in memory; unlike the tray list, it is never saved.
    /// </summary>
    private List<string> m_RecentMainMenuItemsRewarded = new List<string>();

    public IList<string> NewTrayRewardedItems
    {
        get
        {
            return m_RecentTrayItemsRewarded.AsReadOnly();
        }
    }
    public IList<string> NewMainMenuRewardedItems
    {
        get
        {
            return m_RecentMainMenuItemsRewarded.AsReadOnly();
        }
    }

    /// <summary>
    /// Not saved; it is updated by UnlockNextReward, UnlockAllRewards, LockAllRewards or the
    /// setter.
    /// </summary>
    private bool m_AllItemsRewarded = false;
    public bool AllItemsRewarded
    {
        get
        {
            return m_AllItemsRewarded;
        }
        set
        {
            m_AllItemsRewarded = value;
        }
    }

    /// <summary>
    /// Clears the static reference so IsInstanceNull reports true and Instance builds a fresh
    /// manager on next access.
    /// </summary>
    ~RewardItemManager()
    {
        m_Instance = null;
    }

    public void Initialize()
    {
        // The returned file is used at once; DataServerCallback later replaces it and reloads if
        // the server answers with data.
        m_DefinitionFile = DataServerClient.Instance.GetJSONFileForKey(REWARD_ITEMS_FILE_KEY, DataServerCallback);
        Load();
    }

    /// <summary>
    /// Unlocks the next reward and returns its id if there is another reward.
    /// Returns an empty string if there is no new reward.
    /// </summary>
    /// <returns>The reward id.</returns>
    /// <param name="key">The JSON key in which rewards are listed.</param>
    public string UnlockNextReward(string key)
    {
        if (m_UnlockRewardsNumber.ContainsKey(key))
        {
            int unlockedRewards = m_UnlockRewardsNumber[key];
            unlockedRewards++;
            // With 3 ids and 2 unlocked, the count becomes 3 and the id at index 2 is returned.
            // With all 3 unlocked, the count would be 4, so nothing changes and an empty string is
            // returned.
            if (unlockedRewards <= m_RewardItems[key].Count)
            {
                m_UnlockRewardsNumber[key] = unlockedRewards;
                SaveManager.Instance.Save(SAVE_MANAGER_PREFIX_KEY + key, unlockedRewards);
                string id = m_RewardItems[key][unlockedRewards - 1];
                if (!m_RecentMainMenuItemsRewarded.Contains(id))
                {
                    m_RecentMainMenuItemsRewarded.Add(id);
                }
                if (!m_RecentTrayItemsRewarded.Contains(id))
                {
                    m_RecentTrayItemsRewarded.Add(id);
                }
                // The tray list is saved after every unlock, then AllItemsRewarded is recomputed
                // from all counters.
                SaveNewTrayRewards();
                CheckAllItemsRewarded();
                return id;
            }
        }
        return string.Empty;
    }

    public bool IsItemReward(string id)
    {
        foreach (KeyValuePair<string, List<string>> kp in m_RewardItems)
        {
            foreach (string itemID in kp.Value)
            {
                if (string.Equals(id,itemID))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool IsItemRewardAndUnlocked(string id)
    {
        foreach (KeyValuePair<string, List<string>> kp in m_RewardItems)
        {    
            for (int i = 0; i < kp.Value.Count; i++)
            {
                if (string.Equals(id, kp.Value[i]))
                {
                    // The first match decides: index i is unlocked when the key's count is at
                    // least i + 1. A locked first match returns false without searching further
                    // keys.
                    if (i + 1 <= GetRewardsUnlockedCount(kp.Key))
                    {
                        return true;
                    }
                     
                    return false;
                }                  
            }
        }
        return false;
    }

    public int GetRewardsCount(string key)
    {
        if (!m_RewardItems.ContainsKey(key))
            return 0;
        return m_RewardItems[key].Count;
    }

    public int GetRewardsUnlockedCount(string key)
    {
        return m_UnlockRewardsNumber.ContainsKey(key) ? m_UnlockRewardsNumber[key] : 0;
    }

    public string GetRewardID(string key, int rewardIndex)
    {
        // Unknown keys and indices at or past the list length give an empty string.
        return m_RewardItems.ContainsKey(key) && m_RewardItems[key].Count > rewardIndex ? m_RewardItems[key][rewardIndex] : string.Empty;
    }

    public void UnlockAllRewards()
    {
        foreach (KeyValuePair<string, List<string>> kP in m_RewardItems)
        {
            m_UnlockRewardsNumber[kP.Key] = kP.Value.Count;
            SaveManager.Instance.Save(SAVE_MANAGER_PREFIX_KEY + kP.Key, kP.Value.Count);
            // The full count is saved even for an empty list, but only non-empty lists add to the
            // recent lists.
            if (kP.Value.Count == 0)
            {
                continue;
            }
            // Only the last id of each key is marked as newly rewarded, not every id this call
            // unlocks.
            string lastReward = kP.Value[kP.Value.Count - 1];
            if (!m_RecentMainMenuItemsRewarded.Contains(lastReward))
            {
                m_RecentMainMenuItemsRewarded.Add(lastReward);
            }
            if (!m_RecentTrayItemsRewarded.Contains(lastReward))
            {
                m_RecentTrayItemsRewarded.Add(lastReward);
            }
        }
        SaveNewTrayRewards();
        AllItemsRewarded = true;
    }

    public void LockAllRewards()
    {
        foreach (KeyValuePair<string, List<string>> kP in m_RewardItems)
        {
            m_UnlockRewardsNumber[kP.Key] = 0;
            SaveManager.Instance.Save(SAVE_MANAGER_PREFIX_KEY + kP.Key, 0);
        }
        // Clearing the tray list also saves it, so the empty list is persisted.
        ClearNewMainMenuRewardedItems();
        ClearNewTrayRewardedItems();
        AllItemsRewarded = false;
    }

    public void ClearNewTrayRewardedItems()
    {
        m_RecentTrayItemsRewarded.Clear();
        SaveNewTrayRewards();
    }

    public void ClearNewMainMenuRewardedItems()
    {
        m_RecentMainMenuItemsRewarded.Clear();
    }

    public string GetRewardKey(string itemID)
    {
        foreach (KeyValuePair<string, List<string>> kp in m_RewardItems)
        {
            for (int i = 0; i < kp.Value.Count; i++)
            {
                if (string.Equals(itemID, kp.Value[i]))
                {
                    return kp.Key;
                }
            }
        }
        return string.Empty;
    }

    public int GetRewardOrder(string id)
    {
        int order = -1;
        foreach (string key in m_RewardItems.Keys)
        {
            // Reset for every key, so the result is the id's index within the first list that
            // holds it, or -1 if no list does.
            order = -1;
            for (int i = 0; i < m_RewardItems[key].Count; i++)
            {
                order++;
                if (m_RewardItems[key][i] == id)
                {
                    return order;
                }
            }
        }
        return -1;
    }

    private void Load()
    {
        m_RewardItems.Clear();
        m_UnlockRewardsNumber.Clear();
        List<string> keyList = m_DefinitionFile.GetAllKeys();
        foreach (string key in keyList)
        {
            // Only top-level values that decode to an ArrayList become reward lists; other values
            // are skipped.
            ArrayList aL = m_DefinitionFile.GetObjectValue(key, null) as ArrayList;
            if (aL != null)
            {
                List<string> itemList = aL.ToList<string>();
                m_RewardItems.Add(key, itemList);
                string saveManagerKey = SAVE_MANAGER_PREFIX_KEY + key;
                // The key is registered as encrypted before it is read; a missing value loads as
                // 0.
                SaveManager.Instance.AddEncryptedKey(saveManagerKey);
                int unlockedReward = SaveManager.Instance.Load(saveManagerKey, 0);
                m_UnlockRewardsNumber.Add(key, unlockedReward);
            }
        }

        string recentRewards = string.Empty;
        SaveManager.Instance.AddEncryptedKey(SAVE_MANAGER_NEW_TRAY_REWARDS_KEY);
        recentRewards = SaveManager.Instance.Load(SAVE_MANAGER_NEW_TRAY_REWARDS_KEY, string.Empty);
        // With no saved tray list, the current in-memory list is kept rather than cleared.
        if (!string.IsNullOrEmpty(recentRewards))
        {
            m_RecentTrayItemsRewarded = ((ArrayList)MiniJSON.jsonDecode(recentRewards)).ToList<string>();
        }
    }

    private void DataServerCallback(DataServerRequest r)
    {
        // An error or null data leaves the current definitions and counters unchanged.
        if (!r.DidError && r.Data != null)
        {
            m_DefinitionFile = null;
            m_DefinitionFile = new JSONFile();
            m_DefinitionFile.ParseFromString(r.Data);
            Load();
        }
    }

    private void SaveNewTrayRewards()
    {
        string value = string.Empty;
        // Copied into an ArrayList so MiniJSON can encode it as a JSON array string.
        value = MiniJSON.jsonEncode(new ArrayList(m_RecentTrayItemsRewarded));
        SaveManager.Instance.Save(SAVE_MANAGER_NEW_TRAY_REWARDS_KEY, value);
    }

    private void CheckAllItemsRewarded()
    {
        // Starts true, so with no keys or only empty lists every item counts as rewarded. Any key
        // whose count is below its list length sets it to false.
        bool allItemsRewarded = true;
        foreach (KeyValuePair<string, List<string>> kp in m_RewardItems)
        {
            for (int i = 0; i < kp.Value.Count; i++)
            {
                if (i + 1 > GetRewardsUnlockedCount(kp.Key))
                {
                    allItemsRewarded = false;
                    break;
                }
            }
        }
        AllItemsRewarded = allItemsRewarded;
    }
}
