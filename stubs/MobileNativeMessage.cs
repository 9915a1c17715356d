// Stand-in for the device's native pop-up plug-in (MobileNativeMessage): one line with title and message; the host presses OK.
using System;

public class MobileNativeMessage
{
    static MobileNativeMessage shown;
    public event Action OnComplete;

    public MobileNativeMessage(string title, string message)
    {
        Console.WriteLine(title + ": " + message);
        shown = this;
    }

    /// <summary>OK on the pop-up on screen, if there is one.</summary>
    public static void PressOK()
    {
        var message = shown;
        shown = null;
        message?.OnComplete?.Invoke();
    }
}
