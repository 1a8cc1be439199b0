/*
 * Accumulates elapsed seconds and a frame count while Update is called once per frame, and turns
 * them into progress ratios against a duration, a delayed duration or a frame count; ratios are
 * not clamped and pass 1 once the target is exceeded.
 */
using System;

using UnityEngine;

namespace CYSAREX
{
    [System.Serializable]
    public struct InternalTimer
    {
        public float Timer { get; set; }
        public int FrameCounter { get; set; }

        public void Update()
        {
            this.Timer += Time.deltaTime;
            this.FrameCounter++;
        }

        public void Reset()
        {
            this.Timer = 0f;
            this.FrameCounter = 0;
        }

        public float GetRateTime(float time)
        {
            if (time <= 0f)
            {
                return 1f;
            }
            return this.Timer / time;
        }

        public float GetRateTime(float time, float delay)
        {
            // Stays 0 until the delay has elapsed; after that a zero duration reports done.
            if (this.Timer - delay <= 0f) return 0f;
            if (time <= 0) return 1f;
            return (this.Timer - delay) / time;
        }

        public float GetRateFrame(int frame)
        {
            if (frame <= 0) return 1f;
            return (float)this.FrameCounter / (float)frame;
        }

        public float GetFrameTimer()
        {
            return (float)this.FrameCounter / (float)Application.targetFrameRate;
        }
    }
}
