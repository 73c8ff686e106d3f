using UnityEngine;
using System.Collections.Generic;

public class LevelCreator : MonoBehaviour 
{
    private const float WORLD_WIDTH = AutoCameraSizer.WORLD_SIZE;

    public enum State
    {
        NONE,
        CREATING,
    }

    [SerializeField] private CreateType _createType;
    [SerializeField] private float _coverage;

    [SerializeField]private HoleGroup initialBorder;
    [SerializeField]private HoleGroup[] levels;
    [SerializeField]private HoleGroup finish;

    [SerializeField] private float easyThreshold;
    [SerializeField] private float fastThreshold;


    [SerializeField] private Transform startPointTrans;
    [SerializeField] private float distanceBetweenTiles;

    [SerializeField] private HoleGroup[] randomHoleGroups = new HoleGroup[0] ;
    [SerializeField] private HoleGroup[] predefinedHoleGroupsZero = new HoleGroup[0] ;
    [SerializeField] private HoleGroup[] predefinedHoleGroups = new HoleGroup[0] ;
    [SerializeField] private HoleGroup[] predefinedHoleGroupsFast = new HoleGroup[0] ;
 
    private readonly List<ICycleTile> tileList = new List<ICycleTile>();

    public CreateType createType
    {
        get { return _createType; }
        set { _createType = value; }
    }

    public float coverage
    {
        get { return _coverage; }
        set { _coverage = value; }
    }
    
    public Ruler ruler { get; set; }

    public Transform targetTransform { get; set; }

    public State currentState { get; private set; }

    public Vector3 startPoint
    {
        get
        { 
            return startPointTrans.position;
        }
    }

    public void StartCreating()
    {
        if (targetTransform == null)
        {
            throw new System.Exception("Target Transform should be set before start creating");
        }
        currentState = State.CREATING;

        Update();
    }
        
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;

        Gizmos.DrawLine(startPointTrans.position - Vector3.right * WORLD_WIDTH / 2f,startPointTrans.position + Vector3.right * WORLD_WIDTH / 2f);
    }

    public void CreateLevel(int id)
    {
        if (levels.Length > id && levels[id] != null)
        {
            var level = Instantiate(levels[id]).GetComponent<ICycleTile>();
            level.SetPosition(startPoint);
            if (level as MonoBehaviour)
            {
                ((MonoBehaviour) level).gameObject.SetActive(true);   
            }
            
            var endLevel = Instantiate(finish).GetComponent<ICycleTile>();
            endLevel.SetPosition(startPoint + Vector3.up * level.height);
            if (endLevel as MonoBehaviour)
            {
                ((MonoBehaviour) endLevel).gameObject.SetActive(true);   
            }
        }
    }

    void Update()
    {
        if (currentState != State.CREATING)
        {
            return;
        }  
          
        while (tileList.Count == 0 || ((tileList[tileList.Count - 1].position.y + tileList[tileList.Count - 1].height) - targetTransform.position.y < coverage))
        {
            Vector3 position;
            if (tileList.Count > 0)
            {
                position = tileList[tileList.Count - 1].position + Vector2.up * (tileList[tileList.Count - 1].height+distanceBetweenTiles);
            }
             else 
             {
                if ((startPoint - targetTransform.position).sqrMagnitude < coverage*coverage)
                {
                    position = startPointTrans.position; //This case allows the character not falling into the undefined part. 
                }
                else 
                {
                    position = targetTransform.position - Vector3.up * (0.5f*coverage); 
                }
             }
                 
            position.z = transform.position.z;

            //Random Settings
            HoleGroup tHoleGroup = null;

            if(position.y < 2){
                tHoleGroup = _createType == CreateType.RANDOM ?
                    randomHoleGroups[Random.Range(0,randomHoleGroups.Length)]:
                    predefinedHoleGroupsZero[Random.Range(0,predefinedHoleGroupsZero.Length)];

            }else if(position.y > fastThreshold || position.y < easyThreshold) {
                tHoleGroup = _createType == CreateType.RANDOM ?
                    randomHoleGroups[Random.Range(0,randomHoleGroups.Length)]:
                    predefinedHoleGroupsFast[Random.Range(0,predefinedHoleGroupsFast.Length)];

            }else{
                tHoleGroup = _createType == CreateType.RANDOM ?
                    randomHoleGroups[Random.Range(0,randomHoleGroups.Length)]:
                    predefinedHoleGroups[Random.Range(0,predefinedHoleGroups.Length)];
            }
            
            Debug.Log("Selected Prefab:"+tHoleGroup);
            var holeGroup = Instantiate(tHoleGroup).GetComponent<ICycleTile>();
            if (holeGroup as MonoBehaviour)
            {
                ((MonoBehaviour) holeGroup).gameObject.SetActive(true);   
            }
            
            if (_createType == CreateType.RANDOM)
            {
                if (holeGroup is HoleGroup)
                {
                    ((HoleGroup)holeGroup).Randomize();
                }

            }
            holeGroup.SetPosition(position);
            
            tileList.Add(holeGroup);
        }

        if (tileList.Count > 0)
        {
            if ( (targetTransform.position.y) - (tileList[0].position.y + tileList[0].height) > coverage)
            {
                var tile = tileList[0];
                tileList.RemoveAt(0);
                var mB = tile as MonoBehaviour;
                if (mB != null)
                {
                    Destroy(mB.gameObject);
                }
            }
        }
    }

    public void ClearObjectWithIn(float startY, float endY)
    {
        var startTile = tileList.Find(tile => startY >= tile.position.y && startY <= tile.position.y + tile.height);
        var endTile = tileList.Find(tile => endY >= tile.position.y && endY <= tile.position.y + tile.height);
        if (startTile == endTile)
        {
            var holeGroup = startTile as HoleGroup;
            if (holeGroup == null) return;
            holeGroup.ClearHolesWithIn(startY-holeGroup.transform.position.y,endY-holeGroup.transform.position.y);

        }
        else
        {
            var startHoleGroup = startTile as HoleGroup;
            var endHoleGroup = endTile as HoleGroup;

            if (startHoleGroup != null)
            {
                startHoleGroup.ClearHolesWithIn(startY-startHoleGroup.transform.position.y,startHoleGroup.position.y+startHoleGroup.height-startHoleGroup.transform.position.y);
            }
            
            if (endHoleGroup != null)
            {
                endHoleGroup.ClearHolesWithIn(endHoleGroup.position.y-endHoleGroup.transform.position.y, endY-endHoleGroup.transform.position.y);
            }
        }
        Debug.Log("Clear value start:" + startY +" end:"+ endY + " tiles count:" + tileList.Count+ "start group:" + startTile + " end tile:" + endTile);
    }

    public void StopCreating()
    {
        currentState = State.NONE;
    }
}
