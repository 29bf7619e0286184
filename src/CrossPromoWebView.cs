/*
 * Reports the cross-promotion popup to analytics, then creates a new web view object and loads the
 * promotion page in it.
 */
using UnityEngine;

public class CrossPromoWebView : MonoBehaviour
{
	public static void OpenCrossPromo()
	{
		Analytics.CrosspromoPopupShown();
		var webViewObject =new GameObject("WebViewObject").AddComponent<WebViewObject> ();
		webViewObject.Init ("http://melviza.net/studios/crosspromo/", false);
	}
}
