using UnityEngine;

public class InAppBrowserOpener : MonoBehaviour
{
    public string pageToOpen = "http://www.google.com";
    public InAppBrowser.DisplayOptions options;

    /// <summary>
    /// Opens the browser when the button is clicked
    /// </summary>
    public void OnButtonClicked()
    {
        // Opens pageToOpen with the display options set in the inspector.
        InAppBrowser.OpenURL(this.pageToOpen, this.options);
    }

    /// <summary>
    /// Button handler that clears the in-app browser's cache.
    /// </summary>
    public void OnClearCacheClicked()
    {
        InAppBrowser.ClearCache();
    }
}
