/*
 * Places up to a maximum count of prefab instances as children, at random points kept a minimum
 * distance apart inside a rectangle inset by offsets. Create first destroys the instances it
 * tracked before, in both edit and play mode, and records the new ones in a hidden serialized
 * list. Callers can fetch or destroy the instances whose local y falls in a range, and a gizmo
 * outlines the inset rectangle.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandPrefabCreator : MonoBehaviour
{
	[SerializeField] private GameObject _prefab;
	[SerializeField] private Vector2 _prefabSize;
	[SerializeField] private int _maxCount;
	[SerializeField] private float _minDistance;
	[SerializeField] private Rect _rect;
	[SerializeField] private Vector2 _offsets;

	[HideInInspector] [SerializeField] private List<GameObject> _prefabInstanceList;

	public GameObject prefab {
		get { return _prefab; }
		set { _prefab = value; }
	}

	public List<GameObject> prefabInstanceList {
		get { return _prefabInstanceList; }
		set { _prefabInstanceList = value; }
	}

	public int maxCount {
		get { return _maxCount; }
		set { _maxCount = value; }
	}

	public float minDistance {
		get { return _minDistance; }
		set { _minDistance = value; }
	}

	public Rect rect {
		get { return _rect; }
		set { _rect = value; }
	}

	public Rect containerRect {
		get {
			// Each side is inset by the offset; for example, rect (0,0,10,6) with offsets (1,1)
			// gives (1,1,8,4).
			return new Rect(rect.x + _offsets.x, rect.y + _offsets.y, rect.width - _offsets.x * 2,
				rect.height - _offsets.y * 2);
		}
	}

	public void Create()
	{
		foreach (var p in _prefabInstanceList) {
			if (p == null) continue;
			// Destroy is deferred and meant for play mode, so DestroyImmediate is used in the
			// editor.
			if (Application.isPlaying) {
				Destroy(p);
			} else {
				DestroyImmediate(p);
			}
		}

		_prefabInstanceList.Clear();

		// The area shrinks by half the prefab size on each edge, so a centre point keeps the whole
		// prefab inside. For example, a width of 8 with a prefab width of 2 leaves centres within
		// a width of 6.
		var prefabPointList = MathUtils.GenerateRandomPointWithMinDistance(
			new Rect(containerRect.x + _prefabSize.x / 2, containerRect.y + _prefabSize.y / 2,
				containerRect.width - _prefabSize.x, containerRect.height - _prefabSize.y),
			_minDistance,
			_maxCount, 100);

		foreach (var point in prefabPointList) {
			GameObject g = Instantiate<GameObject>(prefab);
			g.transform.parent = this.transform;
			// Points are used as local positions under this object, matching the local rectangle.
			g.transform.localPosition = point;
			_prefabInstanceList.Add(g);
		}
	}

	public IEnumerable<GameObject> GetObjectWithIn(float startY, float endY)
	{
		// Both bounds are inclusive, and destroyed entries are skipped.
		return prefabInstanceList.FindAll((go) => go != null && go.transform.localPosition.y <= endY && go.transform.localPosition.y>=startY);
	}

	public void ClearGameObjectWithIn(float startY, float endY)
	{
		var children = GetObjectWithIn(startY, endY);
		// FindAll returns a separate list, so removing from the instance list inside this loop is
		// allowed.
		foreach (var child in children) {
			_prefabInstanceList.Remove(child);
			Destroy(child);
		}
	}

	private void OnDrawGizmos()
	{
		var topLeft = transform.TransformPoint(new Vector2(containerRect.x, containerRect.y));
		var topRight = topLeft + Vector3.right * containerRect.width;
		var bottomLeft = topLeft + Vector3.up * containerRect.height;
		var bottomRight = topRight + Vector3.up * containerRect.height;
		Gizmos.color = Color.red;
		Gizmos.DrawLine(topLeft, topRight);
		Gizmos.DrawLine(topLeft, bottomLeft);
		Gizmos.DrawLine(bottomRight, bottomLeft);
		Gizmos.DrawLine(topRight, bottomRight);
	}
}
