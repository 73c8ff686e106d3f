/*
 * Prompts for a player name: OpenForResult stores a callback and preset text, and the two buttons
 * report true or false to it before hiding the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnterNamePanel : MonoBehaviour
{
    [SerializeField]
    private InputField nameIF;

    [SerializeField]
    private Button positiveBtn;

    public string playerName
    {
        get { return nameIF.text; } 
    }

    private System.Action<bool> callback;

    void Awake()
    {
        // Clearing first drops any other listeners, so this handler alone drives the button.
        nameIF.onValueChanged.RemoveAllListeners();
        nameIF.onValueChanged.AddListener(OnValueChanged);
    }

    public void OpenForResult(System.Action<bool> OnResult = null, string presetName = "")
    {
        callback = OnResult;
        nameIF.text = presetName;
        // The button starts enabled only for a non-empty preset; later edits go through
        // OnValueChanged.
        if(presetName == string.Empty)
        {
            positiveBtn.interactable = false;
        }
        else
        {
            positiveBtn.interactable = true;
        }
        gameObject.SetActive(true);
    }

    public void OnClickPositive()
    {
        if (callback != null)
            callback(true);
        // Unlike cancelling, the callback stays stored; playerName still holds the entered text.
        gameObject.SetActive(false);
    }

    public void OnValueChanged(string val)
    {
        positiveBtn.interactable = !string.IsNullOrEmpty(nameIF.text);
    }

    /// <summary>
    /// The callback is cleared, so later clicks report nothing until the panel is reopened.
    /// </summary>
    public void OnClickNegative()
    {
        if (callback != null)
            callback(false);
        callback = null;
        gameObject.SetActive(false);
    }
}
