/*
 * The shared shape of shop items: an id, free or premium availability, and an icon.
 */
using UnityEngine;

namespace Model
{
	public interface IItem
	{
		string id { get; }
		ProductAvailability productType { get; }
		Sprite icon { get; }
	}
}
