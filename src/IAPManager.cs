/*
 * Runs in-app purchases through one of two paths, chosen by Globals.TstoreSDK. The Tstore path
 * drives a Java request adapter, stores one pending callback, and resolves it in PaymentResponse
 * or PaymentError. The other path builds product-ID arrays from the cash shop data, caches prices,
 * and starts purchases through the IAP plugin. There, the purchase-succeeded event stores the
 * latest purchase, which the success handler then receives. A failure on either path clears
 * NetworkManager.isStay and hides the spinner.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class IAPManager : NonCreateSingleton<IAPManager> {
	bool isSetProductIds = false;					// ProductIds가 설정되었는지
	bool isSetPriece = false;						// 가격이 설정되었는지
	string[] androidProductIds;						// 앤드로이드 구매용 product id
	string[] iosProductIds;							// ios 구매용 product id
	IAPProductInfo productInfo = null;				// 구매 이벤트에 전해줄 최신 product 정보
	
	/// <summary>
	/// Prices are keyed by productId and filled only when the SetPriece request returns.
	/// </summary>
	Dictionary<string, IAPProduct> prieceDic;
	
	AndroidJavaClass unityPlayerClass;
	AndroidJavaObject currentActivity;
	AndroidJavaObject iapRequestAdapter;	
	
	/// <summary>
	/// Only one Tstore purchase can be pending, because a new purchase overwrites this field.
	/// </summary>
	System.Action<IapResponse.Response> callback;
	
	/// <summary>
	/// 상점 초기화.
	/// </summary>
	public void Init() {
	    if (Globals.TstoreSDK)
        {
			unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
			// If no activity is returned, the adapter stays null and Exit does nothing.
			if(currentActivity != null) {
				iapRequestAdapter = new AndroidJavaObject("com.onestore.iap.unity.RequestAdapter", "IAPManager", currentActivity, false);
			}
		}
        else
        {
			IAP.init();
			GoogleIAB.setAutoVerifySignatures(false);
		}
	}
	
	void OnDestroy() {
		// These Java-side handles are released when this object is destroyed.
		if(unityPlayerClass != null) unityPlayerClass.Dispose();
		if(currentActivity != null) currentActivity.Dispose();
		if(iapRequestAdapter != null) iapRequestAdapter.Dispose();
	}
	
	public void Exit() {
		if(iapRequestAdapter != null) {
			iapRequestAdapter.Call("exit");
			NetworkManager.Instance.isStay = false;
			BasisPopupUIManager.Instance.spinerWindow.HideSpiner();
		}
	}
	
	private void SetProductIds() {
		// The two arrays are filled once and are parallel: an index in one matches the same
		// cash-shop entry in the other.
		if(isSetProductIds || Globals.TstoreSDK) return;
		isSetProductIds = true;
		
		int max = CashShopDataHelper.Instance.cashShopDic.Count;
		androidProductIds = new string[max];
		iosProductIds = new string[max];
		
		int index = 0;
		foreach(var item in CashShopDataHelper.Instance.cashShopDic) {
			androidProductIds[index] = item.Value.google_product_id;
			iosProductIds[index] = item.Value.apple_product_id;
			index++;
		}
	}
	
	public void SetPriece() {
		// The flag is set only inside the response callback, so calls made before a response
		// arrives each send a new request.
		if(isSetPriece || Globals.TstoreSDK) return;
		
		SetProductIds();
		if(prieceDic == null) prieceDic = new Dictionary<string, IAPProduct>();		
		
		IAP.requestProductData(iosProductIds, 
			androidProductIds, 
			(productList) => {
				isSetPriece = true;
				
				// The cache is cleared first, so a response fully replaces the previous one.
				prieceDic.Clear();
				foreach(var item in productList){
					prieceDic.Add(item.productId, item);
				}
			} 
		);
	}
	
	public IAPProduct GetPriece(string productId) {
		// SetPriece must have run first, because it creates the dictionary. Unknown IDs return
		// null.
		if(prieceDic.ContainsKey(productId)) {
			return prieceDic[productId];
		}
		
		return null;
	}
	
	public void requestProductData() {
		if(Globals.TstoreSDK) return;
		
		SetProductIds();
		IAP.requestProductData(iosProductIds, 
			androidProductIds, 
			(productList) => {
				// Every product the request returns is passed to consumeProduct.
				foreach(var item in productList)
					GoogleIAB.consumeProduct(item.productId);
			} 
		);
	}
	
	public void purchaseConsumableProduct(string productId, string payload, System.Action<IAPProductInfo> handler) {
		BasisPopupUIManager.Instance.spinerWindow.ShowSpiner();		// 진행숄 표시
		
		IAP.purchaseConsumableProduct(productId, payload, (didSucceed, error) => {
			if(didSucceed)
            {
				// productInfo comes from purchaseSucceededEvent and is null if that event has not
				// fired yet.
				handler.Invoke(productInfo);	// 인앱결제 최신 정보를 넘기며 핸들러 호출
			} 
			else 
			{
				// Only the failure branch clears isStay and hides the spinner.
				NetworkManager.Instance.isStay = false;
				BasisPopupUIManager.Instance.spinerWindow.HideSpiner();
			}
		});
	}
	
	public void purchaseTstore(CashShop data, System.Action<IapResponse.Response> handler) {
		BasisPopupUIManager.Instance.spinerWindow.ShowSpiner();
		
		callback = handler;       
		// Newlines are removed from the product name, and the two extra strings are built from the
		// product ID.
		iapRequestAdapter.Call("requestPayment", "ONESTORE_APP_ID", data.tstore_product_id, data.name.Replace("\n", string.Empty), string.Format("TID_{0}", data.tstore_product_id), string.Format("BPINFO_{0}", data.tstore_product_id));		  
	}

	void OnEnable()
    {
		if(Globals.TstoreSDK) return;
		
		// The subscription is skipped on the Tstore path and removed again in OnDisable.
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
	}

	void OnDisable()
    {
		if(Globals.TstoreSDK) return;
		
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
	}
	
	void purchaseSucceededEvent(GooglePurchase purchase) {
		// One IAPProductInfo is reused, so each purchase overwrites the last one.
		if(productInfo == null) productInfo = new IAPProductInfo();
		productInfo.GoogleProduct = purchase;
	}
	
	/// <summary>
	/// 타 어플리케이션으로 우리 유니티 어플을 태아실행했을 경우 tstore 인앱결제 응답값을 전해주므로 해당 형식을 따라주어서 여기서 다시 한번 응답처리를 해주어야한다.
	/// </summary>
	/// <param name="response">Response.</param>
	public void PaymentResponse(string response) {
		IapResponse.Response res = JsonUtility.FromJson<IapResponse.Response>(response);
		
		// Only the code "0000" runs the stored callback. The callback is cleared after one use, so
		// a repeated response is ignored.
		if(res.result.code.Equals("0000")) {
			// 구매 처리.
			if(callback != null) {
				callback(res);
				callback = null;
			}
		} else {
			NetworkManager.Instance.isStay = false;
			BasisPopupUIManager.Instance.spinerWindow.HideSpiner();	
		}
	}
	
	/// <summary>
	/// 타 어플리케이션으로 우리 유니티 어플을 태아실행했을 경우 tstore 인앱결제 오류 응답값을 전해주므로 해당 형식을 따라주어서 여기서 다시 한번 오류처리를 해주어야한다.
	/// </summary>
	/// <param name="message">Message.</param>
	public void PaymentError(string message) {
		IapError.Error error = JsonUtility.FromJson<IapError.Error>(message);
		// The parsed error is not read; this only resets the waiting state and hides the spinner.
		NetworkManager.Instance.isStay = false;
		BasisPopupUIManager.Instance.spinerWindow.HideSpiner();
	}
}

public class IAPProductInfo {
	public GooglePurchase GoogleProduct;
}
