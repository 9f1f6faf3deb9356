using System.Collections.Generic;

[System.Serializable]
public class PlayerTimersData
{
    /// <summary>
    /// Сохраняет время сохранения игры. (UTC) для учета оффлайн таймеров. 
    /// </summary>
    public double               SaveTime { get; set; }

    public List<TimerObject>    Timers = 
        new List<TimerObject>(10);
}
