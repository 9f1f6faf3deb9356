/*
 * Holds one timer's start and end on the caller's clock, plus pause and done flags. Every
 * operation shifts the window but keeps the duration, TimeEnd minus TimeStart, so progress stays a
 * fraction of the original length.
 */
using UnityEngine;

[System.Serializable]
public class TimerObject
{
    public TypeTimer TypeTimer;

    public double TimeStart;
    public double TimeEnd;

    public double PauseTime { get; private set; }

    public bool IsDone { get; private set; }
    public bool IsPause { get; private set; }

    public virtual void Initialize(TypeTimer typeTimer, double timeStart, double timeEnd, params object[] args)
    {
        TypeTimer = typeTimer;

        TimeEnd = timeEnd;
        TimeStart = timeStart;
    }

    /// <summary>
    /// Marks the timer done and slides its window to end at currentTime.
    /// </summary>
    public void Stop(double currentTime)
    {
        IsDone = true;

        double deltaTime = TimeEnd - TimeStart;

        TimeEnd = currentTime;
        TimeStart = TimeEnd - deltaTime;
    }
    public void SetPause(bool value, double currentTime)
    {
        if (IsPause == value)
            return;

        // On resume, the time left at the pause restarts from now. Paused at 50 with an end of 80
        // and resumed at 70, the timer ends at 100.
        if (IsPause)
        {
            double deltaTime = TimeEnd - TimeStart;

            double  pause = TimeEnd - PauseTime;

            TimeEnd = currentTime + pause;
            TimeStart = TimeEnd - deltaTime;
        }
        else
        {
            PauseTime = currentTime;
        }

        IsPause = value;
    }

    public float GetProgress(double currentTime)
    {
        // Progress is elapsed time over total time, measured up to the pause moment while paused.
        // For example, start 0, end 100 and now 25 give 0.25. A finished timer always reports 1.
        return (!IsDone) ? ((float)(1 - (TimeEnd - (!IsPause ? (currentTime) : (PauseTime))) / (TimeEnd - TimeStart))) : (1f);
    }

    public void Restart(double currentTime)
    {
        IsPause = false;
        IsDone = false;

        double deltaTime = TimeEnd - TimeStart;

        TimeStart = currentTime;
        TimeEnd = TimeStart + deltaTime;
    }

    /// <summary>
    /// Shifts the window so the given fraction has elapsed at currentTime. For example, 0.5 of a
    /// 60-unit timer puts the start 30 before now.
    /// </summary>
    public void SetCurrentProgress(float ammount, double currentTime)
    {
        double deltaTime = TimeEnd - TimeStart;

        TimeStart = currentTime - deltaTime * ammount;
        TimeEnd = TimeStart + deltaTime;
    }
}
