/*
 * Creates one persistent TimeController object that owns a SynchronizedTime clock and checks every
 * stored timer against it. The timers live in PlayerTimersDataWrapper. Each frame, Update stops
 * any running timer whose end has passed and raises TimerStatusChangedEvent for it, then raises
 * OnUpdateEvent. Init must run first, because Save and all callers go through Instance.
 */
using System;
using UnityEngine;

public class TimeController : MonoBehaviour, ITimeController
{
    public static ITimeController Instance { get; private set; }
    private static PlayerTimersDataWrapper PlayerTimersDataWrapper => PlayerData.PlayerTimersDataWrapper;

    private SynchronizedTime syncTime;
    private TimerObject timer;

    /// <summary>
    /// Makes a second call to Init return without creating another object.
    /// </summary>
    static bool isInit = false;

    public event Action<TimerObject> TimerStatusChangedEvent;
    public event Action OnUpdateEvent;

    public static void Init()
    {
        if (isInit)
            return;

        GameObject controller = new GameObject("TimeController");

        Instance = controller.AddComponent<TimeController>();

        TimeController instance = (TimeController)Instance;

        instance.syncTime = controller.AddComponent<SynchronizedTime>();

        DontDestroyOnLoad(controller);

        isInit = true;
    }

    public static void Save()
    {
        PlayerTimersDataWrapper.SaveTime = Instance.GetCurrentTime();
    }
    public static double GetTimeLastSave()
    {
        return PlayerTimersDataWrapper.SaveTime;
    }

    void Update()
    {
        for (int i = 0; i < PlayerTimersDataWrapper.GetCountOfTimers; i++)
        {
            timer = PlayerTimersDataWrapper.GetTimer(i);

            if (timer.IsDone)
                continue;

            if (timer.IsPause)
                continue;

            // Paused and finished timers are skipped above, so a paused timer cannot expire. Stop
            // moves the end to the current time, so a frame that arrives late still records
            // completion at the clock's time.
            if (timer.TimeEnd < syncTime.CurrentTime)
            {
                timer.Stop(syncTime.CurrentTime);

                TimerStatusChangedEvent?.Invoke(timer);
            }
        }

        OnUpdateEvent?.Invoke();
    }

    T ITimeController.CreateTimer<T>(TypeTimer typeTimer, double duration, params object[] args)
    {
        T timer = new T();

        // The end is the start plus the duration in clock units. For example, a current time of
        // 100 and a duration of 30 give TimeEnd 130.
        timer.Initialize(typeTimer, syncTime.CurrentTime, syncTime.CurrentTime + duration, args);

        PlayerTimersDataWrapper.AddTimer(timer);

        return timer;
    }
    TimerObject ITimeController.GetTimer(TypeTimer typeTimer)
    {
        return PlayerTimersDataWrapper.GetTimer(typeTimer);
    }
    void ITimeController.DestroyTimer(TimerObject timer)
    {
        PlayerTimersDataWrapper.RemoveTimer(timer);
    }
    TimerObject[] ITimeController.GetAllTimers()
    {
        return PlayerTimersDataWrapper.GetAllTimer();
    }
    TimeSpan ITimeController.GetTimeLeft(TimerObject timer, double currentTime)
    {
        // While paused, the time left stays frozen at the pause moment. Seconds are rounded up, so
        // 4.2 shows as 5.
        return (timer.IsPause) ? new TimeSpan(0, 0, Mathf.CeilToInt((float)(timer.TimeEnd - timer.PauseTime))) : new TimeSpan(0, 0, Mathf.CeilToInt((float)(timer.TimeEnd - currentTime)));
    }
    double ITimeController.GetCurrentTime()
    {
        return syncTime.CurrentTime;
    }
}
