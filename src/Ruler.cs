using UnityEngine;


public class Ruler : MonoBehaviour
{
	[SerializeField]private float _unitLength;
	private Vector2 _startPoint;


    public float unitLength
    {
        get {return _unitLength;}
        set { _unitLength = value;}
    }

    public Vector2 startPoint
    {
        get { return _startPoint; }
        set { _startPoint = value; }
    }

    public float GetWorldPositionForRulerValue(float value)
    {
        return startPoint.y + value * unitLength;
    }

    public float GetRulerValueForWorldPosition(float yPos)
    {
        return (yPos - startPoint.y) / unitLength;
    }
}
