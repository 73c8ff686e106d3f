/*
 * Shows or hides the credits panel by toggling its GameObject, then calls any given callback
 * synchronously; the back button hides it with no callback.
 */
using UnityEngine;

public class CreditsPanel : MonoBehaviour
{
    public void Show(System.Action OnFinished = null)
    {
        gameObject.SetActive(true);
        if (OnFinished == null)
            return;
        OnFinished();
    }

    public void OnClickBackButton()
    {
        Hide();
    }
 
    public void Hide(System.Action OnFinished = null)
    {
        gameObject.SetActive(false);
        if (OnFinished == null)
            return;
        OnFinished();
    }
}
