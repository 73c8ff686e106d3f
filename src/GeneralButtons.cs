/*
 * Provides Android store and share actions. The share coroutine captures a screenshot, waits for
 * the file to appear, then sends it with a text message through a system chooser.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public static class GeneralButtons
{
    public static void RatingButton()
    {
        // The market scheme opens the store page for this app's own identifier.
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
    public static IEnumerator ShareButton()
    {
        string filePath = Application.persistentDataPath + "/screenshot.png";
        // An earlier share's file is removed, so the wait below is for this screenshot, which is
        // written after the end of the frame.
        File.Delete(filePath);
        ScreenCapture.CaptureScreenshot("screenshot.png");
        // The wait polls once per frame until the capture has been written to persistent storage.
        yield return new WaitUntil(() => File.Exists(filePath));
        Share("Hey Check this awasome game\nhttps://play.google.com/store/apps/details?id=" + Application.identifier, filePath, string.Empty);
    }


    /// <summary>
    /// Builds a send intent that carries the PNG as a stream and the text as an extra, wraps it in
    /// a chooser titled by subject, and starts it from Unity's current activity.
    /// </summary>
    static void Share(string shareText, string imagePath, string url, string subject = "")
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        // The image is passed as a file URI built from its absolute path.
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

        intentObject.Call<AndroidJavaObject>("setType", "image/png");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, subject);
        currentActivity.Call("startActivity", chooser);
    }
}
