// Stand-in for Prime31's EtceteraAndroidManager (namespace Prime31): the events an Android alert answers with.
// The host (or a test) answers the open alert with AnswerAlert(button) — the stand-in's own hook.
using System;
using UnityEngine;

namespace Prime31
{
    public static class EtceteraAndroidManager
    {
        /// <summary>Raised with the text of the button pressed.</summary>
        public static event Action<string> alertButtonClickedEvent;
        /// <summary>Dismissing an alert without a button is not offered here, so this is never raised.</summary>
        public static event Action alertCancelledEvent { add { } remove { } }

        /// <summary>Presses a button of the open alert; false when no alert is open.</summary>
        public static bool AnswerAlert(string button)
        {
            if (EtceteraAndroid.CurrentAlert == null) return false;
            EtceteraAndroid.CurrentAlert = null;
            Debug.Log("[Etcetera] alert answered: " + button);
            alertButtonClickedEvent?.Invoke(button);
            return true;
        }

        internal static void Reset()
        {
            EtceteraAndroid.CurrentAlert = null;
            EtceteraAndroid.IsProgressDialogShowing = false;
        }
    }
}
