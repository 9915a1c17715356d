/*
 * Sends coin changes for one currency id to CoinManager and turns the returned status into
 * UnityEvents and native message boxes; on Start it reports the current balance as a string
 * through OnStart.
 */
using AlvoMex.UnityEventExtensions;
using UnityEngine;

public class CoinHelper : MonoBehaviour
{
    [SerializeField]
    SimpleEvent UnlockSuccess;
    [SerializeField]
    SimpleEvent UnlockFailed;
    [SerializeField]
    StringEvent OnStart;

    public ulong coin_id;

    public void Start()
    {
        if (OnStart != null)
        {
            var value = CoinManager.Instance.GetNum(coin_id);
            OnStart.Invoke(value.ToString());
        }
    }

    /// <summary>
    /// CoinLockBhvr pays with a negative amount, so the sign gives the direction of the change.
    /// </summary>
    public void ModifyCoin(int num)
    {
        CoinManager.Instance.ModifyCoin(coin_id, num, UnlockResult);
    }

    /// <summary>
    /// Only Success raises UnlockSuccess; the three known failure statuses each show a message and
    /// raise UnlockFailed.
    /// </summary>
    private void UnlockResult(CoinManager.Status obj)
    {
        switch (obj)
        {
            case CoinManager.Status.Success:
                UnlockSuccess.Invoke();
                break;
            case CoinManager.Status.NoMoney:
                new MobileNativeMessage("提示", "资源不足。");
                UnlockFailed.Invoke();
                break;
            case CoinManager.Status.NoCoinId:
                new MobileNativeMessage("错误", "货币类型异常:" + coin_id);
                UnlockFailed.Invoke();
                break;
            case CoinManager.Status.Exception:
                new MobileNativeMessage("警告", "非法篡改数据.");
                UnlockFailed.Invoke();
                break;
            // Any other status raises neither event.
            default:
                break;
        }
    }
}
