/*
 * An item that also has a price, as Ball and Bar do.
 */
namespace Model
{
	public interface IPremiumItem : IItem
	{
		int price { get; }
	}
}
