/*
 * Calls static Java methods by class name. One AndroidJavaClass per class is made on first use and
 * kept in a static dictionary, so later calls to the same class reuse it.
 */
using System.Collections.Generic;
using UnityEngine;

public static class NativeBridgeProxyPool
{
    private static Dictionary<string, AndroidJavaClass> proxies = new Dictionary<string, AndroidJavaClass>();

    public static void CallStatic(string className, string methodName, params object[] args)
    {
        AndroidJavaClass proxy;
        if (!proxies.TryGetValue(className, out proxy))
        {
            proxy = new AndroidJavaClass(className);
            proxies[className] = proxy;
        }
        proxy.CallStatic(methodName, args);
    }
}
