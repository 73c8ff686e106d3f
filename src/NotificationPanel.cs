/*
 * Displays an incoming Firebase Messaging push message as a popup with a title, body text and an
 * optional action button. SetMessage fills the texts from the message's data dictionary, falling
 * back to a default title and an empty body. It shows the button only when the type, label and
 * destination keys are all present. Clicking the button then acts on the stored type and
 * destination.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class NotificationPanel : MonoBehaviour
{
    [SerializeField]
    private Text notificationTitle;
    [SerializeField]
    private Text notificationText;
    [SerializeField]
    private Button notificationButton;
    [SerializeField]
    private Text notificationButtonText;
    /// <summary>
    /// Written by SetMessage and read when the button is clicked.
    /// </summary>
    string buttonType;
    string buttonDest;

    const string openUrl = "openurl";
    const string openStore = "openstore";
    const string androidPrefix = @"market://details?id=";

    public void Show(Action OnFinished = null)
    {
        gameObject.SetActive(true);

        if (OnFinished != null) OnFinished();
    }
    public void OnClickBackButton()
    {
        Hide();
    }
    public void Hide(Action OnFinished = null)
    {
        gameObject.SetActive(false);

        if (OnFinished != null) OnFinished();
    }

    public void SetMessage(Firebase.Messaging.MessageReceivedEventArgs e)
    {
        // Both branches read the same data keys and set the same fields, so a message shows the
        // same way whether or not it has a notification part.
        if (e.Message.Notification != null)
        {
            if (e.Message.Data.ContainsKey("content_title"))
                notificationTitle.text = e.Message.Data["content_title"];
            else
                notificationTitle.text = "What's new?";

            if (e.Message.Data.ContainsKey("content_text"))
                notificationText.text = e.Message.Data["content_text"];
            else
                notificationText.text = string.Empty;

            string buttonText;
            // The button needs all three keys; if any one is missing, the button is hidden.
            if (e.Message.Data.TryGetValue("button_type", out buttonType) && e.Message.Data.TryGetValue("button_text", out buttonText) && e.Message.Data.TryGetValue("button_dest", out buttonDest))
            {
                notificationButtonText.text = buttonText;
                notificationButton.gameObject.SetActive(true);
            }
            else
            {
                notificationButton.gameObject.SetActive(false);
            }

        }
        else
        {
            if (e.Message.Data.ContainsKey("content_title"))
                notificationTitle.text = e.Message.Data["content_title"];
            else
                notificationTitle.text = "What's new?";

            if (e.Message.Data.ContainsKey("content_text"))
                notificationText.text = e.Message.Data["content_text"];
            else
                notificationText.text = string.Empty;

            string buttonText;
            if (e.Message.Data.TryGetValue("button_type", out buttonType) && e.Message.Data.TryGetValue("button_text", out buttonText) && e.Message.Data.TryGetValue("button_dest", out buttonDest))
            {
                notificationButtonText.text = buttonText;
                notificationButton.gameObject.SetActive(true);
            }
            else
            {
                notificationButton.gameObject.SetActive(false);
            }
        }
    }

    public void OnNotificationButtonClick()
    {
        // Types must equal the constants exactly. An open-store button ignores its destination and
        // opens a fixed store page built from the Android prefix, and any other type only logs.
        if (buttonType == openUrl)
        {
            Application.OpenURL(buttonDest);
        }else if (buttonType == openStore)
        {
            Application.OpenURL(androidPrefix + "com.RennoRex.BalanceUp");
        }else
        {
            Debug.Log("buttonType not implemented.");
        }
    }
}
