/*
 * Follows a target vertically only, easing the camera's y toward target y plus an offset each
 * physics step.
 */
using UnityEngine;

public class CameraFollower : MonoBehaviour
{
    [SerializeField]
    private Transform _target;
    public Transform target
    {
        get { return _target; }
        set
        { 
            _target = value; 
            var pos = transform.position; 
            // Snaps with an extra 0.5, so a new target starts the camera half a unit high before
            // it eases down.
            pos.y = target.position.y + GetRealOffset(offset).y + .5f; 
            transform.position = pos;
        }
    }

    [SerializeField]
    private Offset offset;

    [SerializeField]
    private float lerpRate = 3;

    void FixedUpdate()
    {
        var pos = transform.position;
        // Closes a fixed share of the gap: fixedDeltaTime 0.02 with lerpRate 3 gives 6% per step.
        pos.y = Mathf.Lerp(pos.y, target.position.y + GetRealOffset(offset).y, Time.fixedDeltaTime * lerpRate);
        transform.position = pos;
    }

    private Vector3 GetRealOffset(Offset offset)
    {
        if(offset.offSetType == OffSetType.WORLD)
        {
            return offset.offset;
        }

        var height = Camera.main.orthographicSize;
        var width = Camera.main.orthographicSize * Screen.width / Screen.height;

        // RELATIVE multiplies by the camera's half extents; orthographicSize 5 turns a y of 0.2
        // into 1. Offset is a copy, so the field never compounds across calls.
        offset.offset.x *= width;
        offset.offset.y *= height;

        return offset.offset;
    }

    public enum OffSetType
    {
        WORLD, RELATIVE
    }
    [System.Serializable]
    public struct Offset
    {
        public OffSetType offSetType;
        public Vector3 offset;
    }
}
