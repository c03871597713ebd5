// Stand-in for Prime31's EtceteraAndroid (namespace Prime31): native Android alerts and the progress dialog.
// Nothing is drawn; each call is logged and the open alert is kept in CurrentAlert until the host answers it
// with EtceteraAndroidManager.AnswerAlert (the stand-in's own host hook).
using UnityEngine;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        /// <summary>An alert on screen (stand-in's own record).</summary>
        public sealed class Alert
        {
            public string title, message, positiveButton, negativeButton;
        }

        /// <summary>The alert waiting for an answer, null when none (stand-in's own).</summary>
        public static Alert CurrentAlert { get; internal set; }
        /// <summary>Whether the progress dialog is up (stand-in's own).</summary>
        public static bool IsProgressDialogShowing { get; internal set; }

        public static void showAlert(string title, string message, string positiveButton)
        {
            showAlert(title, message, positiveButton, null);
        }

        public static void showAlert(string title, string message, string positiveButton, string negativeButton)
        {
            CurrentAlert = new Alert { title = title, message = message, positiveButton = positiveButton, negativeButton = negativeButton };
            Debug.Log("[Etcetera] alert \"" + title + "\": " + message + " [" + positiveButton + (negativeButton != null ? "|" + negativeButton : "") + "]");
        }

        public static void showProgressDialog(string title, string message)
        {
            IsProgressDialogShowing = true;
            Debug.Log("[Etcetera] progress dialog \"" + title + "\": " + message);
        }

        public static void hideProgressDialog()
        {
            IsProgressDialogShowing = false;
            Debug.Log("[Etcetera] progress dialog hidden");
        }
    }
}
