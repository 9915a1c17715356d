/*
 * Declares serializable UnityEvent subclasses with no, bool, string and float arguments so the
 * inspector can show and store them.
 */
using UnityEngine.Events;

namespace AlvoMex.UnityEventExtensions
{
    [System.Serializable]
    public class SimpleEvent : UnityEvent
    {
    }

    [System.Serializable]
    public class BoolEvent : UnityEvent<bool>
    {
    }

    [System.Serializable]
    public class StringEvent : UnityEvent<string>
    {
    }
    [System.Serializable]
    public class FloatEvent : UnityEvent<float>
    {
    }
}
