/*
 * Runs SQL against a MySQL server whose address, port, user, password and database come from
 * CMyConfig. They are read afresh on each call, and Start publishes the instance as Singleton.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using UnityEngine;

public class CMySql : MonoBehaviour
{
    public static CMySql Singleton { get; private set; }

    void Start()
    {
        Singleton = this;
    }

    private string ConnectionString
    {
        get
        {
            var config = CMyConfig.Singleton;
            return string.Format("Server={0};Port={1};Uid={2};Pwd={3};Database={4};",
                config.GetValue(CMyConfig.KeyCode.DBUrl), config.GetValue(CMyConfig.KeyCode.DBPort),
                config.GetValue(CMyConfig.KeyCode.DBUID), config.GetValue(CMyConfig.KeyCode.DBPwd),
                config.GetValue(CMyConfig.KeyCode.DBName));
        }
    }

    /// <summary>
    /// Any failure, an unreachable server included, is logged and turned into null, so callers must
    /// check the result. doQuery lets the same failures throw.
    /// </summary>
    public DataSet GetDataSet(string sql)
    {
        try
        {
            return MySqlHelper.ExecuteDataset(ConnectionString, sql);
        }
        catch (Exception e)
        {
            Debug.LogError("CMySql : " + e.Message);
            return null;
        }
    }

    public void doQuery(string sql)
    {
        MySqlHelper.ExecuteNonQuery(ConnectionString, sql);
    }
}
