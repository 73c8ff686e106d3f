/*
 * Whether an item is free or must be bought.
 */
namespace Model
{
	public enum ProductAvailability
	{
		FREE,
		PREMIUM
	}
}
