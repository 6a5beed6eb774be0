using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class GameExtensions
{
	private static readonly string GIFT_BOX_ICON_PREFIX = LockableItem.UNREWARDED_PREFAB.Substring(LockableItem.UNREWARDED_PREFAB.LastIndexOf('/') + 1);

	/// <summary>
	/// True for the star, lock and gift-box icons that LockableItem places on items.
	/// </summary>
	public static bool IsIconPrefab(this GameObject gameObject)
	{
		string name = gameObject.name;
		return name.StartsWith(GameConstants.STAR_ICON_PREFIX) || name.StartsWith(GameConstants.LOCK_ICON_PREFIX)
			|| name.StartsWith(GameConstants.UNREWARDED_ICON_PREFIX) || name.StartsWith(GIFT_BOX_ICON_PREFIX);
	}

	public static List<T> ToList<T>(this ArrayList arrayList)
	{
		List<T> list = new List<T>();
		foreach (object item in arrayList)
		{
			list.Add((T)item);
		}
		return list;
	}
}
