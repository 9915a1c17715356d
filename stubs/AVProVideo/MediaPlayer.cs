// Stand-in for the video plug-in (RenderHeads.Media.AVProVideo): a player with no decoder, whose time and duration the host sets.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace RenderHeads.Media.AVProVideo
{
    public enum ErrorCode { None, LoadFailed }

    [Serializable]
    public class MediaPlayerEvent : UnityEvent<MediaPlayer, MediaPlayerEvent.EventType, ErrorCode>
    {
        public enum EventType { ReadyToPlay, Started, FinishedPlaying, Error }
    }

    public class MediaPlayer : MonoBehaviour
    {
        public MediaPlayerEvent Events;
        public float DurationMs;
        float timeMs;

        public MediaPlayer Control => this;
        public MediaPlayer Info => this;

        public void Seek(float timeMs) => this.timeMs = timeMs;
        public float GetCurrentTimeMs() => timeMs;
        public float GetDurationMs() => DurationMs;
    }

    public static class Helper
    {
        // "mm:ss", with hours when there are any.
        public static string GetTimeString(float totalSeconds, bool showMilliseconds)
        {
            var t = TimeSpan.FromSeconds(totalSeconds);
            return t.ToString(t.TotalHours >= 1 ? @"h\:mm\:ss" : @"mm\:ss") + (showMilliseconds ? t.ToString(@"\.fff") : "");
        }
    }
}
