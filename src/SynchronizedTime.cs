/*
 * Keeps a Unix-seconds clock by pairing a reference time with the Unity game time it was taken at,
 * then adding elapsed game time. Offline mode uses the device UTC clock; otherwise a coroutine
 * polls a remote timestamp until a positive value arrives. Regaining focus, or the static call,
 * takes a new reference.
 */
using System;
using System.Net.Security;
using UnityEngine;
using System.Collections;

public class SynchronizedTime : MonoBehaviour {

    double startInternalTime;
    double startExternalTime;

    static SynchronizedTime instance;

    public bool AllowOfflineWork = true;

    public bool IsTimeSynced { get; private set;}

    public double CurrentTime {
        get {
            // Example: referenced at game time 10 to 1000 seconds, at game time 25 this returns
            // 1015.
            return Time.time - startInternalTime + startExternalTime;
        }
    }

    void Awake() {
        instance = this;
        if (AllowOfflineWork) {
            IsTimeSynced = true;
            startInternalTime = Time.time;
            // The int cast drops fractional seconds, unlike the refocus path.
            int currentTime = (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
            startExternalTime = currentTime;
        } else {
            IsTimeSynced = false;
            StartCoroutine(TimeSyncer());
        }
    }

    IEnumerator TimeSyncer()
    {
        while (!IsTimeSynced) {
            var request = new WWW("http://api.timeservice.example/timestamp.php");
            yield return request;
            startInternalTime = Time.time;
            int serverTime = 0;
            // Unparsable or empty text leaves zero, failing the check below and retrying after
            // three seconds.
            int.TryParse(request.text, out serverTime);
            request.Dispose();
            if (serverTime > 0) {
               startExternalTime = serverTime;
               IsTimeSynced = true;
               break;
            }
            yield return new WaitForSeconds(3.0f);
        }
    }

    void OnApplicationFocus(bool hasFocus) {
        if (!hasFocus) {
            return;
        }
        if (!AllowOfflineWork) {
            IsTimeSynced = false;
            StartCoroutine(TimeSyncer());
        } else {
            double currentTime = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
            startInternalTime = Time.time;
            startExternalTime = currentTime;
        }
    }

    public static void SynchTimeRightNow() {
        // Uses the instance set by the latest Awake.
        instance.OnApplicationFocus(true);
    }
}
