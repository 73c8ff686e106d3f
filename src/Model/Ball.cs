/*
 * A serializable ball entry set in the inspector: id, free or premium availability, icon and
 * price, each exposed read-only through IBall and IPremiumItem.
 */
using UnityEngine;

namespace Model
{
	[System.Serializable]
	public class Ball : IBall, IPremiumItem
	{
		[SerializeField] protected string m_Id;
		[SerializeField] protected ProductAvailability m_ProductType;
		[SerializeField] protected Sprite m_Icon;
		[SerializeField] protected int m_Price;

		public string id {get{ return m_Id;}}
		public ProductAvailability productType {get{ return m_ProductType;}}
		public Sprite icon {get{ return m_Icon;}}
		public int price {get{ return m_Price;}}
	}
}
