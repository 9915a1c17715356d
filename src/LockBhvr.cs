/*
 * Base lock whose unlocked state is stored in PlayerPrefs under "unlock_" plus the lock id.
 * TryUnlock, run on Start and by subclasses, fires UnlockSuccess when that value is positive and
 * UnlockFailed otherwise. Unlock only writes the value.
 */
using AlvoMex.UnityEventExtensions;
using UnityEngine;

public class LockBhvr : MonoBehaviour
{
    [SerializeField]
    protected ulong _lockId;
    [SerializeField]
    private SimpleEvent UnlockSuccess;
    [SerializeField]
    private SimpleEvent UnlockFailed;

    protected virtual void Start()
    {
        TryUnlock();
    }

    protected virtual void TryUnlock()
    {
        var state = PlayerPrefs.GetInt("unlock_" + _lockId, 0);
        if (state > 0)
        {
            UnlockSuccess.Invoke();
        }
        else
        {
            UnlockFailed.Invoke();
        }
    }
    public virtual void Unlock()
    {
        PlayerPrefs.SetInt("unlock_" + _lockId, 1);
    }
}
