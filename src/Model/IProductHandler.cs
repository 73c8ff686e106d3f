/*
 * Checks whether items are locked, gets their premium form, and unlocks them, reporting the item
 * and success through a callback.
 */
using System;

namespace Model
{
	public interface IProductHandler
	{
		bool IsItemLocked(IItem item);
		IPremiumItem GetPremiumItemForItem(IItem item);
		void UnlockTheItem(IItem item, Action<IItem, bool> OnCompleted);
	}
}
