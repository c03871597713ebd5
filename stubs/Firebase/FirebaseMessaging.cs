// Stand-in for Firebase Cloud Messaging (namespace Firebase.Messaging) as G2WPNSAndroid uses it: no push service.
// Host hook (the stand-in's own): DeliverMessage(message) raises MessageReceived.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
        /// <summary>No token is ever issued here, so this is never raised.</summary>
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived { add { } remove { } }
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public static void DeliverMessage(FirebaseMessage message)
        {
            Debug.Log("[FirebaseMessaging] message delivered");
            MessageReceived?.Invoke(null, new MessageReceivedEventArgs(message));
        }
    }

    public sealed class FirebaseMessage
    {
        /// <summary>The message's data payload.</summary>
        public IDictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
        /// <summary>True when the message reached the app because the user tapped its notification.</summary>
        public bool NotificationOpened { get; set; }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }
        public FirebaseMessage Message { get; }
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; }
    }
}
