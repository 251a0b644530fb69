// Stand-in for unity-webview's WebViewObject: no page is shown; calls are kept and logged, the host can send a message from the page.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string url;
	Action<string> callback;

	public void Init(Action<string> cb)
	{
		callback = cb;
	}

	public void LoadURL(string url)
	{
		this.url = url;
		Debug.Log("WebView: load " + url);
	}

	public void EvaluateJS(string js)
	{
		Debug.Log("WebView: js " + js);
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		Debug.Log("WebView: margins " + left + "," + top + "," + right + "," + bottom);
	}

	public void SetVisibility(bool v)
	{
		Debug.Log("WebView: visible " + v);
	}

	// host: the page calls Unity.call(msg)
	public void CallFromPage(string msg)
	{
		if (callback != null)
			callback(msg);
	}
}
