using UnityEngine;

public class PausePanel : MonoBehaviour 
{
    public bool active
    {
        get {return gameObject.activeSelf;}
        set {gameObject.SetActive(value);}
    }
}
