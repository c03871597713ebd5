#region USING

using UnityEngine;
using System.Collections;
using System.Text;
using Prime31;
using System.Collections.Generic;

#endregion

#region CLASS_HEADER

/// <summary>
/// Name: PNS
/// Purpose: This class takes care of the push notification processes
/// Functions: 
/// Start
/// RegDeviceForPush
/// onNotificationReceived
/// onRegistrationReceived
/// OnDestroy
/// </summary>

#endregion

public class PNS : MonoBehaviour
{

    #region PRIVATE_MEMBER_VARIABLES

    private string regURL;
    private const string host = "androidpns.push-service.example/android_devices/add";
    private const ushort pnsID = 122;
    private const string pnsEnvironment = "sandbox";
    public const string pnsAppVersion = "1.3";
    private const string senderID = "YOUR_GCM_SENDER_ID";

    private string message = string.Empty;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    #endregion
    #region PUBLIC_MEMBER_FUNCTIONS

    void Start()
    {
        // we first listen to all relevant events
        GoogleCloudMessagingManager.registrationSucceededEvent += onRegistrationReceived;
        GoogleCloudMessagingManager.notificationReceivedEvent += onNotificationReceived;
        GoogleCloudMessagingManager.registrationFailedEvent += onRegFailed;

        GoogleCloudMessaging.checkForNotifications();

        Debug.Log("Registering...");
        GoogleCloudMessaging.register(PNS.senderID);
        Debug.Log("Registration should be done. " + pnsAppVersion + " " + pnsEnvironment + " " + pnsID);
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
        }
    }

    /// <summary>
    /// It registers device to get push notification
    /// </summary>
    /// <returns>IEnumerator</returns>
    private IEnumerator RegDeviceForPush()
    {
        WWW w = new WWW("http://" + host + regURL, System.Text.Encoding.UTF8.GetBytes(regURL));
        yield return w;

        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.Log("REGERROR: " + w.error + " ");
        }
        else
        {
            Debug.Log("Credentials: " + w.text + " ");
        }
    }

    /// <summary>
    /// Here the notification is received on Android device. It extracts specific values for:
    /// Number of badge to be displayed
    /// Message to be displayed
    /// URL to be opened
    /// </summary>
    /// <param name="jsonDict">Contains the notification values</param>
    void onNotificationReceived(Dictionary<string, object> jsonDict)
    {
        Debug.Log("JSONDict: " + jsonDict);
        int badgeDig = int.Parse(jsonDict["badge"].ToString());
        message = jsonDict["message"].ToString();
        string openURL = jsonDict["open_url"].ToString();
        Debug.Log("Badge: " + badgeDig + " URL: " + openURL);

        if (!string.IsNullOrEmpty(openURL) && RALVENIXHelper.isURLOpened == false)
        {
            RALVENIXHelper.isURLOpened = true;
            Application.OpenURL(openURL);
        }
    }

    /// <summary>
    /// When device ID is received from Android SDK, push notification is registered to the server.
    /// </summary>
    /// <param name="regID">Registration ID received from Android SDK</param>
    void onRegistrationReceived(string regID)
    {
        Debug.Log("Registration Recieved " + regID);
        StringBuilder regSB = new StringBuilder();
        regSB.AppendFormat("?registration_id={0}", WWW.EscapeURL(regID));
        regSB.AppendFormat("&app_id={0}", WWW.EscapeURL(pnsID.ToString()));
        regSB.AppendFormat("&app_version={0}", WWW.EscapeURL(PNS.pnsAppVersion));
        regSB.AppendFormat("&apns_env={0}", WWW.EscapeURL(pnsEnvironment));
        regURL = regSB.ToString();

        StartCoroutine(RegDeviceForPush());
    }

    /// <summary>
    /// Triggered when registration is failed.
    /// </summary>
    /// <param name="error">It contains detail about error</param>
    void onRegFailed(string error)
    {
        Debug.Log("Register Failed: " + error);
    }

    /// <summary>
    /// It clears all Android specific callbacks.
    /// </summary>
    void OnDestroy()
    {
        GoogleCloudMessagingManager.notificationReceivedEvent -= onNotificationReceived;
        GoogleCloudMessagingManager.registrationSucceededEvent -= onRegistrationReceived;
        GoogleCloudMessagingManager.registrationFailedEvent -= onRegFailed;
    }

    #endregion
}
