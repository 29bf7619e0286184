// Stand-in for the web view plug-in's WebViewObject: records and logs the page it would open.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	/// The URL given to Init.
	public string Url { get; private set; }

	public void Init(string url, bool transparent)
	{
		Url = url;
		Debug.Log("WebViewObject", "Open " + url);
	}
}
