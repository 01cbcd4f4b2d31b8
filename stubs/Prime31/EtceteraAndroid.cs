// Stand-in for Prime31's Etcetera plug-in for Android: native alerts, toasts, the progress
// dialog, the share sheet and notifications, printed as the user would see them. The alert on
// screen is answered with AnswerAlert (the host's "alert" command), which raises
// EtceteraAndroidManager.alertButtonClickedEvent with the button's text, as the plug-in does.
using System;

public static class EtceteraAndroid
{
    static string[] alertButtons;

    public static void showToast(string text, bool useShortDuration = true) { Console.WriteLine("[toast] " + text); }

    public static void showAlert(string title, string message, string positiveButton, string negativeButton = "")
    {
        alertButtons = new[] { positiveButton, negativeButton };
        Console.WriteLine("[alert] " + title + " / " + message + " [" + positiveButton + "]" + (string.IsNullOrEmpty(negativeButton) ? "" : " [" + negativeButton + "]"));
    }

    /// <summary>Presses a button of the alert on screen (not part of the plug-in); false if there is none such.</summary>
    public static bool AnswerAlert(string button)
    {
        if (alertButtons == null || string.IsNullOrEmpty(button) || Array.IndexOf(alertButtons, button) < 0) return false;
        alertButtons = null;
        EtceteraAndroidManager.RaiseAlertButtonClicked(button);
        return true;
    }

    public static void showProgressDialog(string title, string message) { Console.WriteLine("[progress] " + title + ": " + message); }
    public static void hideProgressDialog() { }

    public static void shareWithNativeShareIntent(string text, string subject, string chooserTitle, string pathToImage = null)
    {
        Console.WriteLine("[share] " + chooserTitle + " " + subject + ": " + text + (string.IsNullOrEmpty(pathToImage) ? "" : " (image " + pathToImage + ")"));
    }

    public static void checkForNotifications() { }
    public static void cancelAllNotifications() { }
}

public static class EtceteraAndroidManager
{
    public static event Action<string> alertButtonClickedEvent;
    internal static void RaiseAlertButtonClicked(string button) { alertButtonClickedEvent?.Invoke(button); }
}
