/*
 * Labels the tap button from the load state it is given; a tap starts play through LevelManager
 * and hides the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayPanel : MonoBehaviour
{
    [SerializeField]
    private Button tabToStartBtn;
    private GameLoadState _gameLoadState;

    private LevelManager levelManager => LevelManager.instance;
    public GameLoadState gameLoadState
    {
        get
        {
            return _gameLoadState;
        }
        // NEW shows a start label; any other state shows a continue label.
        set
        {
            _gameLoadState = value;
            tabToStartBtn.GetComponentInChildren<Text>().text = (gameLoadState == GameLoadState.NEW) ? "Tap to Start" : "Tap to Continue";
        }
    }
    public void OnClickTabToStart()
    {
        levelManager.StartTheGame();
        tabToStartBtn.gameObject.SetActive(false);
    }
}
