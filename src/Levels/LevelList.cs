using System.Collections.Generic;
using UnityEngine;

namespace Levels
{
	[System.Serializable]
	public class LevelDetails
	{
		
		[SerializeField] protected int m_Id;
		[SerializeField] protected string m_Name;
		[SerializeField] protected string m_ShortName;
		[SerializeField] protected bool m_IsLocked;
		[SerializeField] protected int m_Cost;
		[SerializeField] protected int m_UnlockId;
		[SerializeField] protected float m_Speed = 1;

		public int id {get{ return m_Id;}}
		public string name {get{ return m_Name;}}
		public string shortName {get{ return m_ShortName;}}
		public bool isLocked {get{ return m_IsLocked;}}
		public float speed {get{ return m_Speed;}}
		public int cost {get{ return m_Cost;}}
		public int unlockId {get{ return m_UnlockId;}}
	}

	public abstract class ListBase<T>: ScriptableObject
    {
        public List<T> m_Details;
     
        public T this[int index]
        {
            get { return m_Details[index]; }
        }
 
        public int Count {
            get { return m_Details.Count; }
        }
    }

	[CreateAssetMenu(fileName = "LevelList", menuName = "Levels/Create List", order = 1)]
	public class LevelList : ListBase<LevelDetails>
	{
	}
}
