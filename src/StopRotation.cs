using UnityEngine;

public class StopRotation : MonoBehaviour 
{
    Quaternion iniRot;
	// Use this for initialization
	void Start () 
    {
        iniRot = transform.rotation;
	}
	
    void LateUpdate()
    {
        transform.rotation = iniRot;
    }
}
