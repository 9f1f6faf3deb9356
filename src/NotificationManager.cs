/*
 * Keeps a single NotificationManager: the first instance to wake is stored for GetInstance, later
 * ones destroy their objects, and each Awake cancels pending local notifications.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class NotificationManager : MonoBehaviour {
    private static NotificationManager _instance; 
    private Action OnNotify;

    void Awake() {
		if (_instance == null) {
            _instance = this;
        }
        else {
            Destroy(gameObject);
        }

        Init();
    }

    public static NotificationManager GetInstance() {
        return _instance;
    }

    public void Init() {
        LocalNotification .CancelAllNotifications();
        LocalNotification .CancelNotification(0);
    }
}
