/*
 * Redeems a verification code for this lock: it looks up the row for the code and lock id, rejects
 * a failed query, an unknown code or no remaining uses, writes back the count less one, then
 * stores the unlock and re-fires the lock events. Each outcome is shown in a native message box.
 */
using AlvoMex.UnityEventExtensions;
using MySql.Data.MySqlClient;
using UnityEngine;

public class CodeLockBhvr : LockBhvr
{
    public string code;

    public override void Unlock()
    {
        // The code is escaped for the quoted literal and a null code becomes empty; _lockId is
        // numeric and goes in unquoted.
        string cmd = string.Format(@"SELECT * FROM verification_code WHERE code = '{0}' AND productid = {1};",MySqlHelper.EscapeString(code ?? string.Empty),_lockId);

        var dataset = CMySql.Singleton.GetDataSet(cmd);
        if (dataset == null || dataset.Tables.Count<=0)
        {
            UnlockFailedMsg("无法连接到解锁服务器.");
            return;
        }

        var dt = dataset.Tables[0];
        if (dt.Rows.Count <= 0)
        {
            UnlockFailedMsg("错误的解锁码:"+code);
            return;
        }
        var row = dt.Rows[0];
        // Only the first matching row is used.
        int num = (int)row["num"];
        if (num <= 0)
        {
            UnlockFailedMsg("剩余解锁次数不足.");
            return;
        }
        // With num 3, the row is updated to 2 and the message reports 2.
        ApplyUnlock((long)row["uid"], --num);

        UnlockSuccessMsg("剩余解锁次数：" + num);
    }
    private void ApplyUnlock(long uid, int num)
    {
        string cmd = string.Format(@"UPDATE verification_code SET num = {1} WHERE uid = {0}", uid, num);
        CMySql.Singleton.doQuery(cmd);
        base.Unlock();
        TryUnlock();
    }

    private void UnlockSuccessMsg(string msg)
    {
        new MobileNativeMessage("提示", "解锁成功,"+msg);
    }
    private void UnlockFailedMsg(string msg)
    {
        new MobileNativeMessage("提示", "解锁失败，" + msg);
    }
}
