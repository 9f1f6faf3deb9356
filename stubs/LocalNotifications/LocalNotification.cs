// Stand-in for the native local-notification platform (the LocalNotification class), plain: nothing is
// shown. It keeps the notifications scheduled (Scheduled) and the ids cancelled (Cancelled) in static lists
// that tests read, and logs each call.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
    public enum AndroidSmallIcon
    {
        Cat
    }

    public class Notification
    {
        public int Id;
        public long DelaySeconds;
    }

    public static readonly List<Notification> Scheduled = new List<Notification>();
    public static readonly List<int> Cancelled = new List<int>();

    public static void SendNotification(int id, long delaySeconds, string title, string message, AndroidSmallIcon smallIcon, Texture2D bigIcon, bool sound)
    {
        Debug.Log("LocalNotification: scheduled " + id + " in " + delaySeconds + " s: " + title + " / " + message);
        Scheduled.Add(new Notification
        {
            Id = id,
            DelaySeconds = delaySeconds
        });
    }

    public static void CancelNotification(int id)
    {
        Debug.Log("LocalNotification: cancelled " + id);
        Scheduled.RemoveAll(n => n.Id == id);
        Cancelled.Add(id);
    }

    public static void CancelAllNotifications()
    {
        Debug.Log("LocalNotification: cancelled all");
        foreach (Notification notification in Scheduled)
        {
            Cancelled.Add(notification.Id);
        }
        Scheduled.Clear();
    }
}
