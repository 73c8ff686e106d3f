using UnityEngine;

public class LevelSuccessPanel : MonoBehaviour 
{
    public bool active
    {
        get {return gameObject.activeSelf;}
        set {gameObject.SetActive(value);}
    }

    public void OnClickMainMenuButton()
    {
        GameManager.BackToMenu();
    }

    public void OnClickContinue()
    {
        GameManager.LoadNextLevel();
    }
}
