/*
 * A sample component that finds the TimeController in the scene and reads the synchronized time
 * when it starts. Its timer-end handler does nothing.
 */
using UnityEngine;

namespace TimeManager
{
    public class Example : MonoBehaviour
    {
        public ITimeController TimeController;

        private void Start()
        {
            TimeController = FindObjectOfType<TimeController>();

            double currentTime = TimeController.GetCurrentTime();
        }

        private void TimerEndHandler(TimerObject timer)
        {

        }
    }
}
