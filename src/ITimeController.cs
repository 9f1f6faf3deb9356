/*
 * Timer service contract: timers are created by TypeTimer with a duration and extra arguments,
 * looked up or destroyed later, and their time left is computed against a current time the caller
 * passes in.
 */
using System;

public interface ITimeController {
    event Action<TimerObject> TimerStatusChangedEvent;
    event Action OnUpdateEvent;

    TimerObject GetTimer(TypeTimer typeTimer);
    void DestroyTimer(TimerObject timer);
    TimerObject[] GetAllTimers();
    TimeSpan GetTimeLeft(TimerObject timer, double currentTime);
    double GetCurrentTime();
    T CreateTimer<T>(TypeTimer typeTimer, double duration, params object[] args) where T : TimerObject, new();
}
