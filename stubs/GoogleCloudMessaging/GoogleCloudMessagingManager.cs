// Stand-in for Prime31's GoogleCloudMessagingManager (namespace Prime31): the push events PNS listens to.
// Host hooks (the stand-in's own): HostToken (the registration id register answers with) and
// DeliverNotification(payload), which raises notificationReceivedEvent.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public static class GoogleCloudMessagingManager
    {
        public static event Action<string> registrationSucceededEvent;
        public static event Action<string> registrationFailedEvent;
        public static event Action<Dictionary<string, object>> notificationReceivedEvent;

        /// <summary>The registration id the next register answers with; null makes registration fail.</summary>
        public static string HostToken { get; set; }

        /// <summary>Delivers a push notification's payload to the listeners.</summary>
        public static void DeliverNotification(Dictionary<string, object> payload)
        {
            Debug.Log("[GCM] notification delivered");
            notificationReceivedEvent?.Invoke(payload);
        }

        internal static void AnswerRegistration()
        {
            if (string.IsNullOrEmpty(HostToken))
                registrationFailedEvent?.Invoke("SERVICE_NOT_AVAILABLE");
            else
                registrationSucceededEvent?.Invoke(HostToken);
        }

        internal static void Reset() { HostToken = null; }
    }
}
