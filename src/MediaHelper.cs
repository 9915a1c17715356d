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
    public List<Entry2> OnValueSet;
    [System.Serializable]
    public class Entry
    {
        public MediaPlayerEvent.EventType code;
        public StringEvent callback;
    }
    [System.Serializable]
    public class Entry2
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

    private void EventHandler(MediaPlayer arg0, MediaPlayerEvent.EventType arg1, ErrorCode arg2)
    {
        var list = OnStatusChanged.FindAll(o => o.code == arg1);
        foreach (var entry in list)
        {
            entry.callback.Invoke(arg2.ToString());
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
        if (control == null)
            return;
        if (info == null)
            return;
        currentTime = control.GetCurrentTimeMs();
        durationTime = info.GetDurationMs();
        if (float.IsNaN(durationTime))
        {
            durationTime = 0;
        }
        string time0 = Helper.GetTimeString(currentTime / 1000, false);
        var time1 = Helper.GetTimeString(durationTime / 1000, false);

        OnValueHandler(EventCode.OnTimeUsed, "" + time0);
        OnValueHandler(EventCode.OnTimeTotal, "" + time1);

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
