/*
 * Bridges Unity code to native in-app purchase functions on iPhone and tvOS builds. Each public
 * request builds a JSON message holding a fresh GUID, this object's name and the name of a private
 * handler. It stores the caller's callback under that GUID in the shared requests dictionary, then
 * calls the matching native function. Each handler receives a JSON reply string, parses it, takes
 * and removes the callback for its GUID, and invokes it. On other platforms, or with no
 * identifiers or no product, the callback runs at once with an empty or failed result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class DalrerelStoreKit : MonoBehaviour
{	
	/// <summary>
	/// Pending callbacks keyed by request GUID. An entry is added only when a callback is given and
	/// is removed when its reply is handled. Only the shared getter creates this dictionary.
	/// </summary>
	private  Dictionary<string,Delegate> requests;
	
	#region Native Methods
	
	[DllImport("__Internal")]
    private static extern void _LoadProducts(string json);
	
	[DllImport("__Internal")]
    private static extern bool _CanBuy(string identifier);
	
	[DllImport("__Internal")]
    private static extern void _Buy(string json);
	
	[DllImport("__Internal")]
    private static extern void _RestoreProducts(string json);
	#endregion
	
	/// <summary>
	/// Name given to the created GameObject and sent as the receiver in every request, so replies
	/// can be addressed to this object.
	/// </summary>
	private static string ObjectName = "DalrerelStoreKit_Static";
	
	public static DalrerelStoreKit shared {
		get {

			// The scene is searched on every access. A new static-marked object with its own
			// requests dictionary is built only when no instance exists.
			DalrerelStoreKit storeKit = (DalrerelStoreKit)FindObjectOfType(typeof(DalrerelStoreKit));
			if (storeKit == null) {
				var storeKitObject = new GameObject ();
				storeKitObject.name = ObjectName;
				storeKitObject.isStatic = true;
				storeKitObject.AddComponent<DalrerelStoreKit>();
				storeKit = storeKitObject.GetComponent<DalrerelStoreKit>();
				storeKit.requests = new Dictionary<string, Delegate>();
			}
		
			return storeKit;
		}
	}
	
	#region Load Products
	///<summary>
	///Loads the products.
	///</summary>
	public void LoadProducts(string[] identifiers,LoadProducsResponseCallback callback)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.tvOS)
		{
			// An empty identifier array skips the native call and falls through to the
			// empty-result callback.
			if(identifiers.Length > 0)
			{
				// Example: identifiers {"a","b"} produce {"guid":"<new
				// guid>","receiver":"DalrerelStoreKit_Static","method":"LoadProductsResponse","identifiers":["a","b"]}.
				var guid = System.Guid.NewGuid().ToString();
				
				JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
				json.AddField("guid", guid);
				json.AddField("receiver", ObjectName);
				json.AddField("method", "LoadProductsResponse");
				
				
				JSONObject products = new JSONObject(JSONObject.Type.ARRAY);
				json.AddField("identifiers", products);
				for (int i = 0; i < identifiers.Length; i++) {
					products.Add(identifiers[i]);
				}
			
				var str = json.Print(false);
				
				
				if(callback != null)
				{
					// The callback is registered before the native call, so the entry already
					// exists when the matching reply is handled.
					requests[guid] = callback;
				}
				_LoadProducts(str);
				return;
			}
		}	
		if (callback != null) {
			callback(new ProductIAP[]{});
		}
			return;
	}
	
	
	private void LoadProductsResponse(string responce)
	{
		var json = new JSONObject(responce);
			
		var guid = json.GetField ("guid").str;
		
		
		var products = json.GetField ("products");
		// The length of the reply's products array sets the result length, and each element
		// becomes a ProductIAP through its JSON constructor.
		ProductIAP[] productList = new ProductIAP[products.list.Count];
		for (int i = 0; i < products.list.Count; i++) {
			JSONObject jitem = products.list[i];
			ProductIAP item = new ProductIAP(jitem);
			productList[i] = item;
		}
		// A GUID with no stored callback yields null, and Remove on a missing key does nothing.
		// Replies to requests made without a callback are therefore dropped.
		var callback = requests.ContainsKey(guid) ? (LoadProducsResponseCallback)requests[guid] : null;
		requests.Remove(guid);

		
		if(callback != null)
		{
			callback(productList);
		}


		return;
	}
	#endregion
	
	#region Buy Product
	///<summary>
	///Determines whether this instance can buy specified identifier.
	///</summary>
	public bool CanBuy(string identifier)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.tvOS)
		{
			// Returns the native answer directly. All other platforms report false.
			return _CanBuy(identifier);
		}
		
		return false;
	}
	
	///<summary>
	///Buy the specified product.
	///</summary>
	public  void Buy(ProductIAP product,BuyProductResponseCallback callback)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.tvOS)
		{
			if(product != null)
			{
				var guid = System.Guid.NewGuid().ToString();
				JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
				json.AddField("guid", guid);
				json.AddField("receiver", ObjectName);
				json.AddField("method", "BuyProductResponse");
				// Only the identifier is sent, so any ProductIAP carrying the right
				// productIdentifier is enough to start a purchase.
				json.AddField("productIdentifier", product.productIdentifier);
				var str = json.Print(false);
				
				if(callback != null)
				{
					requests[guid] = callback;
				}
				_Buy(str);
				return;
			}			
		}
	
		if (callback != null) {
			// A null product reports failure with a null identifier.
			callback(false, product != null ? product.productIdentifier : null);
		}
			return;
	}
	
	void  BuyProductResponse(string responce)
	{
		var json = new JSONObject(responce);
			
		var guid = json.GetField ("guid").str;
		var success = json.GetField("success").b;
		// The reply carries the identifier back, so the callback learns which purchase finished.
		var productIdentifier = json.GetField ("productIdentifier").str;
		
		var callback = requests.ContainsKey(guid) ? (BuyProductResponseCallback)requests[guid] : null;
		requests.Remove(guid);
		
		if(callback != null)
		{
			callback(success,productIdentifier);
		}
		return; 
	}
	#endregion
	
	#region Restore Products
	///<summary>
	///Restore IAP products for non consumable products.
	///</summary>
	public  void Restore(RestoreProducsResponseCallback callback)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.tvOS)
		{
			var guid = System.Guid.NewGuid().ToString();
			
			JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
			json.AddField("guid", guid);
			json.AddField("receiver", ObjectName);
			// This value must match the private handler method RestoreProducsResponseCallback
			// below, which shares its name with the callback delegate type.
			json.AddField("method", "RestoreProducsResponseCallback");
			var str = json.Print(false);
			
			
			if(callback != null)
			{
				requests[guid] = callback;
			}
			_RestoreProducts(str);
			return;
		}
		
		if (callback != null) {
			callback(new string[]{});
		}
			return;
	}
	
	private void RestoreProducsResponseCallback(string responce)
	{
		var json = new JSONObject(responce);
			
		var guid = json.GetField ("guid").str;
		
		
		var products = json.GetField ("products");
		string[] productList = new string[products.list.Count];
		for (int i = 0; i < products.list.Count; i++) {
			// Restore replies hold plain identifier strings, not full product objects.
			productList[i] = products.list[i].str;
		}
		var callback = requests.ContainsKey(guid) ? (RestoreProducsResponseCallback)requests[guid] : null;
		requests.Remove(guid);

		
		if(callback != null)
		{
			callback(productList);
		}


		return;
	}
	
}
#endregion

/// <summary>
/// Product details read from one native product JSON object. The keys read in the constructor must
/// match the keys the native side sends.
/// </summary>
[Serializable]
public class ProductIAP{
	public string localizedDescription;
	public string localizedTitle;
	public float price;
	public string productIdentifier;
	
	public bool downloadable;
	public long downloadContentLengths;
	public long downloadContentVersion;
	
	public string priceLocalized;
	public string priceLanguageCode;
	public string priceCountryCode;
	public string priceCurrencySymbol;
	public string priceCurrencyCode;
	
	/// <summary>
	/// Each field is read from the key of the same name: text through str, numbers through n or i,
	/// and the flag through b.
	/// </summary>
	public ProductIAP (JSONObject json)
	{
		localizedDescription = json.GetField ("localizedDescription").str;
		localizedTitle = json.GetField ("localizedTitle").str;
		price = json.GetField ("price").n;
		productIdentifier = json.GetField ("productIdentifier").str;
		downloadable = json.GetField ("downloadable").b;
		downloadContentLengths = json.GetField ("downloadContentLengths").i;
		downloadContentVersion = json.GetField ("downloadContentVersion").i;
		
		priceLocalized = json.GetField ("priceLocalized").str;
		priceLanguageCode = json.GetField ("priceLanguageCode").str;
		priceCountryCode = json.GetField ("priceCountryCode").str;
		priceCurrencySymbol = json.GetField ("priceCurrencySymbol").str;
		priceCurrencyCode = json.GetField ("priceCurrencyCode").str;
	}
}
