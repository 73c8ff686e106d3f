/*
 * Passes lock checks and unlocks straight to ResourceManager; the premium form of an item is the
 * item itself cast to IPremiumItem, or null if it is not one.
 */
using System;
using Model;

/// <summary>
/// Buys items with coins through ResourceManager.
/// </summary>
public class ProductHandler : IProductHandler {
	public bool IsItemLocked(IItem item)
	{
		return ResourceManager.IsItemLock(item);
	}

	public IPremiumItem GetPremiumItemForItem(IItem item)
	{
		return item as IPremiumItem;
	}

	public void UnlockTheItem(IItem item, Action<IItem, bool> OnCompleted)
	{
		ResourceManager.UnLockTheItem(item, OnCompleted);
	}
}
