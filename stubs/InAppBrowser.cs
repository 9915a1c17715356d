// Stand-in for the in-app browser plug-in (InAppBrowser): says which page it opens and that it cleared its cache.
using System;

public static class InAppBrowser
{
    [Serializable]
    public class DisplayOptions { }

    public static void OpenURL(string URL, DisplayOptions displayOptions)
    {
        Console.WriteLine("InAppBrowser.OpenURL: " + URL);
    }

    public static void ClearCache()
    {
        Console.WriteLine("InAppBrowser.ClearCache");
    }
}
