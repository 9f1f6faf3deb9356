/*
 * Holds the saved list of timers and creates an empty one when it is missing. Timers can be looked
 * up by position or by TypeTimer, added, removed, or copied out as an array. SaveTime passes
 * straight through to the record.
 */
using System.Collections.Generic;
using System.Linq;

public class PlayerTimersDataWrapper
{
    private readonly PlayerTimersData playerTimersData;

    public PlayerTimersDataWrapper(PlayerTimersData playerTimersData)
    {
        this.playerTimersData = playerTimersData;
        if (this.playerTimersData.Timers != null)
            return;
        this.playerTimersData.Timers = new List<TimerObject>(10);
    }

    public int GetCountOfTimers => playerTimersData.Timers.Count;
    /// <summary>
    /// An index at or past the end returns null instead of throwing.
    /// </summary>
    public TimerObject GetTimer(int index) => index < playerTimersData.Timers.Count ? playerTimersData.Timers[index] : null;

    /// <summary>
    /// Returns the first timer with the matching type, or null when there is none.
    /// </summary>
    public TimerObject GetTimer(TypeTimer typeTimer)
    {
        TimerObject timer = null;
        for (int index = 0; index < playerTimersData.Timers.Count; ++index)
        {
            if (playerTimersData.Timers[index].TypeTimer != typeTimer)
                continue;
            timer = playerTimersData.Timers[index];
            break;
        }
        return timer;
    }

    public void AddTimer(TimerObject timer) => playerTimersData.Timers.Add(timer);
    public void RemoveTimer(TimerObject timer) => playerTimersData.Timers.Remove(timer);
    /// <summary>
    /// Returns a copy, so changing the array does not alter the stored list.
    /// </summary>
    public TimerObject[] GetAllTimer() => playerTimersData.Timers.ToArray();

    public double SaveTime
    {
        get => playerTimersData.SaveTime;
        set => playerTimersData.SaveTime = value;
    }
}
