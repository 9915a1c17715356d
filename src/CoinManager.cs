/*
 * Keeps coin balances in PlayerPrefs, each beside a SHA-256 check of its coin id and value, and
 * rejects a balance whose check no longer fits. ModifyCoin tests the coin id, the stored balance
 * and the new total in that order, writes both keys only on success, and reports the outcome to
 * its callback before returning.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class CoinManager : MonoBehaviour
{
    public enum Status
    {
        Success, NoMoney, NoCoinId, Exception
    }

    public ulong[] coin_ids;

    public static CoinManager Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A balance that fails its check reads as 0 here, so a 0 alone does not tell it apart from an
    /// empty purse.
    /// </summary>
    public long GetNum(ulong coin_id)
    {
        return TryGetNum(coin_id, out var num) ? num : 0;
    }

    public void ModifyCoin(ulong coin_id, long num, Action<Status> callback)
    {
        if (Array.IndexOf(coin_ids, coin_id) < 0)
        {
            callback(Status.NoCoinId);
        }
        else if (!TryGetNum(coin_id, out var value))
        {
            callback(Status.Exception);
        }
        else if (value + num < 0)
        {
            callback(Status.NoMoney);
        }
        else
        {
            var balance = (value + num).ToString();
            PlayerPrefs.SetString("coin_" + coin_id, balance);
            PlayerPrefs.SetString("coin_check_" + coin_id, Check(coin_id, balance));
            callback(Status.Success);
        }
    }

    // Every balance starts at 0; a stored one counts only when its check value fits.
    private bool TryGetNum(ulong coin_id, out long num)
    {
        var value = PlayerPrefs.GetString("coin_" + coin_id, "0");
        num = 0;
        // A key written without its check fails: with coin_1 set to "100" and no new check, the
        // default check for "0" is compared with the check for "100", so the read fails and
        // ModifyCoin reports Exception.
        return PlayerPrefs.GetString("coin_check_" + coin_id, Check(coin_id, "0")) == Check(coin_id, value) && long.TryParse(value, out num);
    }

    private static string Check(ulong coin_id, string value)
    {
        return Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(coin_id + ":" + value)));
    }
}
