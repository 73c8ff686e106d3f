/*
 * Marks an item as a ball; it adds nothing to IItem.
 */
namespace Model
{
	public interface IBall : IItem
	{
	}
}
