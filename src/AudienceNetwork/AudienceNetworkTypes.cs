/*
 * Declares the shared types of the AudienceNetwork namespace: banner and rectangle sizes, callback
 * delegate shapes for ad views, interstitials and native ads, and an internal settings interface.
 * Each of the three ad kinds gets a public pair of callbacks, with no arguments or with an error
 * string, and an internal pair whose first parameter is an int uniqueId.
 */
namespace AudienceNetwork
{
	public enum AdSize
	{
		BANNER_HEIGHT_50,
		BANNER_HEIGHT_90,
		RECTANGLE_HEIGHT_250
	}

	public delegate void FBAdViewBridgeCallback();

	public delegate void FBAdViewBridgeErrorCallback(string error);

	internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);

	internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);

	public delegate void FBInterstitialAdBridgeCallback();

	public delegate void FBInterstitialAdBridgeErrorCallback(string error);

	internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);

	internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);

	public delegate void FBNativeAdBridgeCallback();

	public delegate void FBNativeAdBridgeErrorCallback(string error);

	internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);

	internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);

	/// <summary>
	/// Unlike the other callbacks, this one reports an outcome as a single bool.
	/// </summary>
	public delegate void FBNativeAdHandlerValidationCallback(bool success);

	internal interface IAdSettingsBridge
	{
		void addTestDevice(string deviceID);

		void setUrlPrefix(string urlPrefix);
	}
}
