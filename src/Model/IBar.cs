/*
 * An item that also carries a prefab GameObject.
 */
using UnityEngine;

namespace Model
{
	public interface IBar : IItem
	{
		GameObject prefab { get; }
	}
}
