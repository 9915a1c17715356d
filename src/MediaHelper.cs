/*
 * Links an AVPro MediaPlayer to UnityEvents. Player events go to each OnStatusChanged entry
 * registered for that event type. Each frame the played and total times are sent as text to
 * matching OnValueSet entries, and the played fraction goes to OnProgress. Setting Progress seeks
 * to that fraction of the duration last read in Update.
 */
using AlvoMex.UnityEventExtensions;
using RenderHeads.Media.AVProVideo;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MediaPlayer))]
public class MediaHelper : MonoBehaviour
{
    private MediaPlayer _player;
    public FloatEvent OnProgress;
    public List<Entry> OnStatusChanged;
    public List<ValueEntry> OnValueSet;
    [System.Serializable]
    public class Entry
    {
        public MediaPlayerEvent.EventType code;
        public StringEvent callback;
    }
    [System.Serializable]
    public class ValueEntry
    {
        public EventCode code;
        public StringEvent callback;
    }
    public enum EventCode
    {
        OnTimeUsed,OnTimeTotal
    }

    float currentTime=0;
    float durationTime = 0;
    float progress = 0;

    public float Progress
    {
        set
        {
            // Skips the seek when the value equals the fraction just reported, so a control fed
            // from OnProgress and written back does not seek every frame; with a duration of
            // 120000 ms, 0.25 seeks to 30000 ms.
            if (progress != value)
            {
                _player.Control.Seek(durationTime * value);
            }
        }
    }

    // Use this for initialization
    void Start ()
    {
        _player = GetComponent<MediaPlayer>();
        _player.Events.AddListener(EventHandler);        
    }

    private void EventHandler(MediaPlayer player, MediaPlayerEvent.EventType type, ErrorCode error)
    {
        // Several entries may share a type, and all of them fire with the error code as text.
        var list = OnStatusChanged.FindAll(o => o.code == type);
        foreach (var entry in list)
        {
            entry.callback.Invoke(error.ToString());
        }
    }

    // Update is called once per frame
    void Update () {
        OnValueHandler();
    }

    void OnValueHandler()
    {
        var control = _player.Control;
        var info = _player.Info;
        // Nothing is reported until the player has both Control and Info.
        if (control == null)
            return;
        if (info == null)
            return;
        currentTime = control.GetCurrentTimeMs();
        durationTime = info.GetDurationMs();
        // A NaN duration counts as 0, which makes progress 0.
        if (float.IsNaN(durationTime))
        {
            durationTime = 0;
        }
        // Times come in milliseconds and are divided by 1000 before formatting.
        string used = Helper.GetTimeString(currentTime / 1000, false);
        var total = Helper.GetTimeString(durationTime / 1000, false);

        OnValueHandler(EventCode.OnTimeUsed, used);
        OnValueHandler(EventCode.OnTimeTotal, total);

        // At 30000 ms of 120000 ms, progress is 0.25.
        progress = durationTime > 0 ? currentTime / durationTime : 0;
        OnProgress.Invoke(progress);
    }

    void OnValueHandler(EventCode code,string val)
    {
        var list = OnValueSet.FindAll(o => o.code == code);
        foreach(var entry in list)
        {
            entry.callback.Invoke(val);
        }
    }
}
