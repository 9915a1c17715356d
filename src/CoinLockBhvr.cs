/*
 * A lock paid for by taking price from currency coin_id through CoinManager. Only a Success status
 * stores the unlock.
 */
using AlvoMex.UnityEventExtensions;
using UnityEngine;

public class CoinLockBhvr : LockBhvr
{
    [SerializeField]
    protected ulong coin_id;
    [SerializeField]
    protected long price;

    public override void Unlock()
    {
        // The price is negated, so a price of 50 asks for a change of -50.
        CoinManager.Instance.ModifyCoin(coin_id, -price, UnlockResult);
    }

    private void UnlockResult(CoinManager.Status obj)
    {
        switch (obj)
        {
            case CoinManager.Status.Success:
                base.Unlock();
                break;
            case CoinManager.Status.NoMoney:
                new MobileNativeMessage("提示", "资源不足。");
                break;
            case CoinManager.Status.NoCoinId:
                new MobileNativeMessage("错误", "货币类型异常:" + coin_id);
                break;
            case CoinManager.Status.Exception:
                new MobileNativeMessage("警告", "非法篡改数据.");
                break;
            default:
                break;
        }
        // Runs after every status, so the events always follow the stored unlock state.
        TryUnlock();
    }
}
