/*
 * Keeps one persistent receiver for Firebase Cloud Messaging on Android: the first instance
 * survives scene loads and any later copy destroys itself. While enabled it listens for new
 * registration tokens, which are only logged, and for incoming messages. A message whose data
 * carries an open_url value opens that address, but only when the user opened the app from the
 * notification.
 */
using Firebase.Messaging;
using System;
using System.Collections.Generic;
using UnityEngine;

public class G2WPNSAndroid : MonoBehaviour
{
  private static G2WPNSAndroid instance = null;

  void Awake()
  {
    
    // Unity's bool test on the object is false once the stored instance has been destroyed, so a
    // new one can then take over.
    if (instance)
    {
      Destroy(gameObject);
      return;
    }

    instance = this;
    DontDestroyOnLoad(gameObject);
  }

    void OnEnable()
    {
        FirebaseMessaging.TokenReceived += onRegistrationReceived;
        FirebaseMessaging.MessageReceived += onNotificationReceived;
    }

    void OnDisable()
    {
        FirebaseMessaging.TokenReceived -= onRegistrationReceived;
        FirebaseMessaging.MessageReceived -= onNotificationReceived;
    }

    
    void onNotificationReceived(object sender, MessageReceivedEventArgs e)
    {
        Debug.Log("JSONDict: " + e.ToString());

        try
        {
            Debug.Log("JSONDict: " + e.ToString() + " >> " + e.Message.NotificationOpened);
            string url = null;

            if (e.Message.Data.Count > 0)
            {
                foreach (KeyValuePair<string, string> kvp in e.Message.Data)
                {
                    if (kvp.Key.Equals("open_url"))
                    {
                        url = kvp.Value;
                    }
                }

                if (!string.IsNullOrEmpty(url) && e.Message.NotificationOpened)
                {
                    Application.OpenURL(url);

                }
            }

        }
        catch (Exception e2)
        {
            Debug.Log("PNS NOTIFICATION RECEIVED error: " + e2.Message + " with stacktrace: " + e2.StackTrace);
        }


    }

    void onRegistrationReceived(object sender, TokenReceivedEventArgs token)
    {
        Debug.Log("Registration Recieved " + token.Token);
    }
    void onRegFailed(string error)
    {
        Debug.Log("Register Failed: " + error);
    }
}
