using Kogarasi.WebView;
using System;
using UnityEngine;

/// <summary>
/// WebView callbackClass
/// </summary>
public class WebPageGDPRCallback : IWebViewCallback 
{
    private Func<bool> open;

    public WebPageGDPRCallback() {}

    public WebPageGDPRCallback(Func<bool> open)
    {
        this.open = open;
    }

    /**
     * Called when loading a page starts.
     * @param url URL
     * @return void
     */
    public void onLoadStart(string url)
    {
        // Cleared first so the flag reads false for the whole time a new page is loading, until
        // onLoadFinish sets it again.
        wvm.isLoadGDPR = false;
        wvm.cacheWebviewPage(url);
    }

    /**
     * Called when loading a page finishes.
     * @param url URL
     * @return void
     */
    public virtual void onLoadFinish(string url)
    {
        // The optional open callback can veto showing the page; when it returns false the view
        // stays as it is and isLoadGDPR remains false.
        if (open != null && !open())
        {
            return;
        }

        wvm.SetRedrawURL(url);
        wvm.wvpm.SetWebviewType();
        wvm.previousURL = url;
        wvm.SetVisiblity(true);
        // Set last, after the view is made visible, so it is true only once every earlier step has
        // run.
        wvm.isLoadGDPR = true;
    }

    /**
     * Called when loading a page fails.
     * @param url URL
     * @return void
     */
    public void onLoadFail(string url)
    {
    }

    /**
     * Called when openURL is called from the page.
     * @param url オープン対象アプリのURL
     * @return void
     */
    public void onOpenURL(string url)
    {
        Application.OpenURL(url);
    }

    private WebViewManager wvm
    {
        get
        {
            return SingleObject<WebViewManager>.instance;
        }
    }
}
