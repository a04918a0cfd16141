/*
 * Measures elapsed time against a set length and tracks the timer as Waiting, Running or Finished.
 * StartTimer switches it to Running. RunTimer adds the frame's Time.deltaTime only while Running,
 * so it must be called once per frame. The timer becomes Finished once elapsed time reaches the
 * length. ResetTimer clears the elapsed time and returns the timer to Waiting so it can be started
 * again.
 */
using UnityEngine;

namespace Timer
{
    public enum TimerStates
    {
        Waiting,
        Running,
        Finished
    }

    public class StandardTimer
    {
        private float time_passed;
        private float timer_length;
        /// <summary>
        /// Defaults to Waiting, the enum's first value.
        /// </summary>
        private TimerStates timer_state;



        public StandardTimer()
        {
            timer_length = 3;
        }

        public StandardTimer(float timer_length) 
        {
            this.timer_length = timer_length;
        }



        public static float GetTimePassed(StandardTimer standard_timer)
        {
            return standard_timer.time_passed;
        }

        /// <summary>
        /// Leaves time_passed as it is, so a shorter length can finish a running timer on the next
        /// check.
        /// </summary>
        public static void SetTimerLength(StandardTimer standard_timer, float timer_length)
        {
            standard_timer.timer_length = timer_length;
        }



        public static void StartTimer(StandardTimer standard_timer)
        {
            if (standard_timer.timer_state != TimerStates.Waiting || standard_timer.timer_state != TimerStates.Finished)
            {
                standard_timer.timer_state = TimerStates.Running;
            }
        }

        public static void ResetTimer(StandardTimer standard_timer)
        {
            standard_timer.time_passed = 0;
            standard_timer.timer_state = TimerStates.Waiting;
        }

        public static void RunTimer(StandardTimer standard_timer)
        {
            if (standard_timer.timer_state == TimerStates.Running)
            {
                // Time.deltaTime is the previous frame's duration. With a length of 3 at 60 frames
                // per second, the timer finishes after about 180 calls.
                standard_timer.time_passed += Time.deltaTime;
                UpdateTimerState(standard_timer);
            }
        }

        public static void UpdateTimerState(StandardTimer standard_timer)
        {
            if (standard_timer.timer_state == TimerStates.Running && standard_timer.time_passed >= standard_timer.timer_length)
            {
                standard_timer.timer_state = TimerStates.Finished;
            }
        }



        public static TimerStates RetrieveTimerState(StandardTimer standard_timer)
        {
            // Re-checks completion before reporting, so a timer whose length was shortened shows
            // Finished without another RunTimer call.
            UpdateTimerState(standard_timer);
            return standard_timer.timer_state;
        }
    }
}
