/*
 * Flat list of per-item purchase counts. QueryBuyLog returns the first entry with the id or null,
 * and AddBuyLog appends without checking for an existing entry with the same id.
 */
using System;
using System.Collections.Generic;

public class ShopBuyLog
{
    public ShopBuyLog()
    {

    }

    public int id;
    public int times;
}

public class ShopBuyLogLibrary
{
    public List<ShopBuyLog> mBuyLogs = new List<ShopBuyLog>();

    public void AddBuyLog(ShopBuyLog log)
    {
        mBuyLogs.Add(log);
    }

    public void ClearAll()
    {
        mBuyLogs.Clear();
    }

    public ShopBuyLog QueryBuyLog(int id)
    {
        System.Predicate<ShopBuyLog> cond = (ShopBuyLog log) =>
        {
            return log.id == id;
        };
        ShopBuyLog foundLog = mBuyLogs.Find(cond);
        return foundLog;
    }
}
