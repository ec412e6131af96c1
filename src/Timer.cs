/*
 * Tracks a countdown as start and end times on the game clock, scaled or unscaled, and derives
 * progress, remaining time and smoothed curves from them. Progress is saved through TimerData as
 * duration plus fraction done, and restored by restarting the timer and shifting its window back
 * by the fraction already done.
 */
using UnityEngine;
using System;

namespace Tallowmere2
{
    [System.Serializable]
    public class Timer : TallowClass
    {
        public bool useUnscaledTime;

        [SerializeField]
        float startTime;
        [SerializeField]
        float endTime;
        [SerializeField]
        float duration;

        public float Duration { get { return duration; } }

        public void ImportTimerData(TimerData timerData)
        {
            if(timerData != null)
            {
                SetDurationAndPercentageDone(timerData.duration, timerData.percentageDone);
            }
        }

        public TimerData TimerData { get { return new TimerData(duration, PercentageDone); } }

        public bool HasDuration { get { return duration > 0; } }
        public void SetDurationAndPercentageDone(float newDuration, float newPercentageDone)
        {
            SetNewDuration(newDuration);
            // Shifting by minus duration times fraction puts the start in the past. Example:
            // duration 10 and fraction 0.4 at time 100 give start 96 and end 106, so
            // PercentageDone reads 0.4.
            ExtendDuration(newDuration * -newPercentageDone);
        }

        public void SetNewDuration(float newDuration)
        {
            duration  = newDuration;
            startTime = Time;
            endTime   = startTime + duration;
        }

        /// <summary>
        /// Only the duration is cleared; start and end stay, so IsDone and the percentages still
        /// follow the old window.
        /// </summary>
        public void Reset()
        {
            duration = 0;
        }

        /// <summary>
        /// InverseLerp clamps to 0..1, so progress reads 0 before the start and 1 after the end,
        /// while SecondsRemaining is unclamped and goes negative once done.
        /// </summary>
        public float PercentageDone { get { return Mathf.InverseLerp(startTime, endTime, Time); } }

        public float PercentageRemaining { get { return Mathf.InverseLerp(endTime, startTime, Time); } }

        public float PercentageDoneSmoothStep { get { return Mathf.SmoothStep(0f, 1f, PercentageDone); } }

        public float PercentageDoneSmoothStepDouble { get { return Mathf.SmoothStep(0f, 1f, PercentageDoneSmoothStep); } }

        public float GetPercentageDone(SmoothStepType smoothStepType)
        {
            switch(smoothStepType)
            {
                // Single returns one smooth step; any other type returns the double smooth step.
                case SmoothStepType.Single: return PercentageDoneSmoothStep;
                default: return PercentageDoneSmoothStepDouble;
            }
        }

        public float PercentageRemainingSmoothStep { get { return Mathf.SmoothStep(0f, 1f, PercentageRemaining); } }

        public float SecondsElapsed { get { return Time - startTime; } }

        public float SecondsRemaining { get { return endTime - Time; } }

        public bool IsDone { get { return Time >= endTime; } }

        public void ExtendDuration(float amount)
        {
            startTime += amount;
            endTime += amount;
        }

        public float Time
        {
            get
            {
                // Reads from the TimeGetter singleton, not UnityEngine.Time directly.
                return useUnscaledTime ? time.unscaledTime : time.time;
            }
        }
    }
}
