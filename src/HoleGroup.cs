using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

[RequireComponent(typeof(RandPrefabCreator))]
public class HoleGroup : MonoBehaviour, ICycleTile
{
    private const float WORLD_WIDTH = AutoCameraSizer.WORLD_SIZE;
    [HideInInspector][SerializeField]private Vector3 startPoint;
    [HideInInspector][SerializeField]private Vector3 endPoint;
    [SerializeField]private int _minScore;
    [SerializeField]private int _maxScore;
    
    private RandPrefabCreator _randPrefabCreator;

    [SerializeField]
    private List<GameObject> otherObstacles = new List<GameObject>();

    private RandPrefabCreator randPrefabCreator
    {
        get
        {
            if (_randPrefabCreator == null)
            {
                _randPrefabCreator = GetComponent<RandPrefabCreator>();
            }
            return _randPrefabCreator;
        }
    }


    public int minScore
    {
        get { return _minScore; }
        set { _minScore = value; }
    }

    public int maxScore
    {
        get { return _maxScore; }
        set { _maxScore = value; }
    }

    public float height
    {
        get { return (this.transform.TransformPoint(endPointLocalPosition)-this.transform.TransformPoint(startPointLocalPosition)).magnitude; }
    }

    public Vector2 position
    {
        get { return transform.TransformPoint(startPointLocalPosition); }
    }

    public Vector3 startPointLocalPosition
    {
        get { return startPoint; }
        set { 
            startPoint = value;
            randPrefabCreator.rect = new Rect(-WORLD_WIDTH/2,startPointLocalPosition.y,WORLD_WIDTH,endPointLocalPosition.y-startPointLocalPosition.y); 
        }
    }

    public Vector3 endPointLocalPosition
    {
        get { return endPoint; }
        set { 
            endPoint = value;
            randPrefabCreator.rect = new Rect(-WORLD_WIDTH/2,startPointLocalPosition.y,WORLD_WIDTH,endPointLocalPosition.y-startPointLocalPosition.y); 
        }
    }

    public void SetPosition(Vector2 position)
    {
        transform.position = transform.position - transform.TransformPoint(startPointLocalPosition) + (Vector3) position;
    }

    public IEnumerable<GameObject> GetHolesWithIn(float startY,float endY)
    {
        return randPrefabCreator.GetObjectWithIn(startY, endY);
    }

    public void ClearHolesWithIn(float startY, float endY)
    {
        randPrefabCreator.ClearGameObjectWithIn(startY, endY);
        for (int j = 0; j < otherObstacles.Count; j++)
        {
            if (otherObstacles[j].transform.localPosition.y >= startY)
            {
                if (otherObstacles[j].transform.localPosition.y <= endY)
                {
                    Destroy(otherObstacles[j]);
                    otherObstacles.RemoveAt(j);
                    j--;
                }
            }
        }
    }
    private void OnDrawGizmos()
    {
        Vector3 topLeft = transform.TransformPoint(endPointLocalPosition) - Vector3.right * WORLD_WIDTH / 2f;
        Vector3 topRight = transform.TransformPoint(endPointLocalPosition) + Vector3.right * WORLD_WIDTH / 2f;
        Vector3 bottomLeft = transform.TransformPoint(startPointLocalPosition) - Vector3.right * WORLD_WIDTH / 2f;
        Vector3 bottomRight = transform.TransformPoint(startPointLocalPosition) + Vector3.right * WORLD_WIDTH / 2f;
        Gizmos.color = Color.gray;
        Gizmos.DrawWireSphere(topLeft,0.2f);
        Gizmos.DrawWireSphere(topRight,0.2f);
        Gizmos.DrawWireSphere(bottomLeft,0.2f);
        Gizmos.DrawWireSphere(bottomRight,0.2f);

        Gizmos.color = Color.white;
        Gizmos.DrawLine(topLeft, topRight);
        Gizmos.DrawLine(topRight, bottomRight);
        Gizmos.DrawLine(bottomRight, bottomLeft);
        Gizmos.DrawLine(topLeft, bottomLeft);
    }

    public void Randomize()
    {
        randPrefabCreator.Create();
    }
}
