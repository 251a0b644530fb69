/*
 * Opens an overlay web view on Url. Messages from the page are forwarded through AndroidMessage
 * and then opened as an external URL.
 */
using UnityEngine;

public class SampleWebView : MonoBehaviour {

    public string Url;
    private WebViewObject webViewObject;
    
    void Start()
    {
        webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();

        webViewObject.Init(
            msg => 
            {
                AndroidMessage.Create("CallFromJS", msg);
                Application.OpenURL(msg);
            }
            );

        webViewObject.EvaluateJS(
            @"window.addEventListener('onpageshow', function(){ Unity.call('url:' + window.location.href); }, false);"
        );
        
        int w = (int)(Screen.height * 0.2f);

        webViewObject.LoadURL(Url);

        // With w as 20% of the screen height, the view fills a bottom-right strip w high and about
        // 3.57w wide; a height of 1000 gives 200 by 714 pixels.
        webViewObject.SetMargins(
            Screen.width - (int)(w*3.57142f),
            Screen.height - w,
            0,
            0
             );
    }

    void Show(bool bShow)
    {
        webViewObject.SetVisibility(bShow);
    }
}
