// Stand-in for Prime31's GoogleCloudMessaging plugin (namespace Prime31) that PNS calls: no push service.
// register answers at once through GoogleCloudMessagingManager: registrationSucceededEvent with the token the
// host set in GoogleCloudMessagingManager.HostToken, or registrationFailedEvent when the host set none.
using UnityEngine;

namespace Prime31
{
    public static class GoogleCloudMessaging
    {
        /// <summary>Looks for notifications that arrived while the app was closed; there are none here.</summary>
        public static void checkForNotifications()
        {
            Debug.Log("[GCM] checkForNotifications");
        }

        public static void register(string senderId)
        {
            Debug.Log("[GCM] register " + senderId);
            GoogleCloudMessagingManager.AnswerRegistration();
        }
    }
}
