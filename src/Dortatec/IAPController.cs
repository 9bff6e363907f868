/*
 * Runs in-app purchases and restores through the platform IAP service and turns each consumed
 * product into an award for the player. MakePurchase and RestorePurchases wrap coroutines that
 * check connectivity and the shared in-flight flag, wait on the platform response, consume what
 * the store reports and pass each product to AwardProduct, which looks it up in the default IAP
 * data. Begin must run first, since it caches that IAP data and the currency userdata that
 * awarding depends on, and starts a coroutine that copies store price strings into the same
 * entries.
 */
using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Platform.Coroutines;
using PlatformPredicateRoutine = Dalrovik.Platform.Coroutines.PredicateRoutine;
using PlatformSequenceRoutine = Dalrovik.Platform.Coroutines.SequenceRoutine;

using PlatformServiceRegistry = Dalrovik.Platform.Core.ServiceRegistry;
using PlatformIIAPService = Dalrovik.Platform.IAP.IIAPService;
using PlatformIAPResponseCode = Dalrovik.Platform.IAP.IAPResponseCode;
using PlatformProduct = Dalrovik.Platform.IAP.Product;
using PlatformPurchasedProduct = Dalrovik.Platform.IAP.PurchasedProduct;
using PlatformIInformationService = Dalrovik.Platform.Core.IInformationService;

using System.Collections;
using System.Collections.Generic;
using System;

namespace Dortatec {

/// <summary>
/// IAP Controller
/// </summary>
public class IAPController : MessageBehaviour {

	[Dalrovik.Guts.Larva.Inject]
	public DataController DataController {get;set;}

	[Dalrovik.Guts.Larva.Inject]
	public CurrencyController CurrencyController {get;set;}

	[Dalrovik.Guts.Larva.Inject]
	public UserdataController UserdataController {get;set;}

	/// <summary>
	/// With no IAP service registered, the fixed text below comes back in place of a key.
	/// </summary>
	public string RestoreKey {
		get{ 
			var ss = PlatformServiceRegistry.GetService<PlatformIIAPService>();
			if (ss != null) {
				return ss.GetRestoreKey();
			}
			return "IAP Service NULL";
		}
	}

	#region Private Members
	private DefaultData.IAP m_iap = null;
	private Userdata.Currency m_currencyUserdata = null;

	/// <summary>
	/// One flag shared by purchase and restore, set only while waiting on the platform response, so
	/// a request started during that wait gets a failure result.
	/// </summary>
	private bool m_inFlight = false;
	#endregion
	#region Lifecycle


	/// <summary>
	/// Price updating starts only when DefaultData is found, since the updated prices are written
	/// into its IAP entries.
	/// </summary>
	public override void Begin() {
		base.Begin();
		if (UserdataController != null) {
			m_currencyUserdata = UserdataController.TheUserdata.currency;
		}
		if( DataController != null ) {
			DefaultData dd = DataController.GetByType<DefaultData>();
			if( (dd != null) ) {
				m_iap = dd.iap;
				// don't even try if we don't have a fallback.
				RunCoroutine(UpdatedPrices(),true);
			}			
		}

	}



	#endregion
	#region Helpers
	public DefaultData.IAP.CurrencyIAP GetPurchaseData(string id) {
		if( m_iap == null ) return null;
		return m_iap.GetIAP(id);
	}

	public IReturnRoutine<bool> MakePurchase(string id) {
		return new MethodRoutine<bool>(DoMakePurchase(id));
	}

	public IReturnRoutine<int> RestorePurchases() {
		return new MethodRoutine<int>(DoRestorePurchases());
	}

	/// <summary>
	/// Consumes every purchase the store still holds and awards it; the logged count leaves out
	/// products with no matching entry in the default data.
	/// </summary>
	public void TryToConsumeAndAwardOutstandingPurchases() {
		PlatformIIAPService iap = PlatformServiceRegistry.GetService<PlatformIIAPService>();
		if( iap != null ) {
			// okay, consume on launch.
			List<PlatformPurchasedProduct> consumed = iap.ConsumeOutstandingPurchases();
			int numAwarded = AwardProducts(consumed);
			Debug.Log("IAPController TryToConsume: " + numAwarded );
		}
	}
	#endregion
	#region Coroutines
	private IEnumerator DoMakePurchase(string id) {
		// check connectivity:
		PlatformIInformationService info = PlatformServiceRegistry.GetService<PlatformIInformationService>();
		// Starting at true means a missing information service or a failed query lets the request
		// go ahead as if online.
		bool connected = true;
		if( (info != null) && info.Query("net.connected", out connected) ) {
			if( connected == false ) {
				Debug.Log("MakePurchase failed because we are not connected to the internet.");
				yield return new Return<bool>(false);
			}
		} 

		// ignore if we are already in flight.
		if( m_inFlight ) {
			Debug.Log("MakePurchase failed because there is already another request in flight.");
			yield return new Return<bool>(false);
		}

		// The result stays Failed unless a branch below changes it, which includes a missing
		// service or one that cannot purchase.
		var result = IAPMessage.ResultType.Failed;
		var iap = PlatformServiceRegistry.GetService<PlatformIIAPService>();
		if( iap == null ) {
			Debug.Log("IAP Serivce is NULL!");
		} 
		else if( !iap.CanPurchase() ) {
			Debug.Log("IAP Serivce CANNOT purchase! HasProductInformation:" + iap.HasProductInformation());
		}
		else if( (iap != null) && iap.CanPurchase() ) {
			var iapResponse = iap.PurchaseProduct(id);
			m_inFlight = true;
			yield return iapResponse;
			m_inFlight = false;

			var code = iapResponse.Code;
			// Purchases for this id are consumed whatever the response code, but awarded only on
			// Success with at least one product; UserCancelled maps to Cancel and any other code
			// leaves Failed.
			var purchased = iap.ConsumePurchases(id);
			Debug.Log(String.Format("IAP Response Code:{0} NumProducts:{1}",code.ToString(),purchased.Count));

			// If this is a success, save to userdata and package a return.		
			if ( (code == PlatformIAPResponseCode.Success) && ( purchased.Count > 0 ) ) {
				foreach( var prod in purchased ) {
					AwardProduct(prod);
				}
				result = IAPMessage.ResultType.Success;
			}
			// if the user cancelled, return cancel
			else if ( code == PlatformIAPResponseCode.UserCancelled ) {
				result = IAPMessage.ResultType.Cancel;
			}
		}

		// The IAPMessage goes out only for ids listed in the default data, since it carries that
		// entry's USD price.
		var data = GetPurchaseData(id);
		if( data != null ) {
			var message = new IAPMessage( result, id , data.USD );
			SendMessage(message);
		}

		bool boolResult = result == IAPMessage.ResultType.Success;
		yield return new Return<bool>(boolResult);
	}

	/// <summary>
	/// Yields -1 for no connection, a request in flight, a missing service or a non-success code;
	/// otherwise the number of restored products that gave an award, which can be 0.
	/// </summary>
	IEnumerator DoRestorePurchases() {
		// check connectivity:
		PlatformIInformationService info = PlatformServiceRegistry.GetService<PlatformIInformationService>();
		bool connected = true;
		if( (info != null) && info.Query("net.connected", out connected) ) {
			if( connected == false ) {
				Debug.Log("DoRestorePurchases failed because we are not connected to the internet.");
				yield return new Return<int>(-1);
			}
		}

		// ignore if we are already in flight.
		if( m_inFlight ) {
			Debug.Log("DoRestorePurchases failed because there is already another request in flight.");
			yield return new Return<int>(-1);
		}

		var iap = PlatformServiceRegistry.GetService<PlatformIIAPService>();
		if( iap == null ) {
			Debug.Log("IAP Serivce is NULL!");
		} else {
			var iapResponse = iap.RestorePurchases();
			m_inFlight = true;
			yield return iapResponse;
			m_inFlight = false;

			var code = iapResponse.Code;

			// If this is a success, save to userdata and package a return.		
			if ( code == PlatformIAPResponseCode.Success ) {

				// On success every outstanding purchase is consumed and awarded, not only ones
				// tied to this restore.
				List<PlatformPurchasedProduct> products = iap.ConsumeOutstandingPurchases();
				int count = AwardProducts(products);
				yield return new Return<int>(count);
				yield break;
			}

		}

		yield return new Return<int>(-1);
	}
	#endregion

	#region Callbacks

	/// <summary>
	/// Goes through and gives products
	/// </summary>
	/// <returns>number of products that were actually awarded.</returns>
	/// <param name="products">Products.</param>
	private int AwardProducts( List<PlatformPurchasedProduct> products ) {
		int count = 0;
		foreach( var p in products ) {
			if( AwardProduct(p) ) {
				count++;
			}
		}
		return count;
	}

	private bool AwardProduct( PlatformPurchasedProduct product ) {
		return AwardProduct(product.ProductName);
	}

	/// <summary>
	/// Returns true if the id has an entry and at least one award applied: energyinfinite also sets
	/// the infinite-energy flag, and every listed id adds its entry's currency when a
	/// CurrencyController is injected.
	/// </summary>
	private bool AwardProduct(string id) {
		bool created = false;
		DefaultData.IAP.CurrencyIAP data = GetPurchaseData( id );
		if( data != null ) {
			if( (id == "energyinfinite") && ( m_currencyUserdata != null ) ) {
				m_currencyUserdata.infiniteEnergy = true;
				created = true;
			} 
			if( CurrencyController != null ) {
				CurrencyController.AddCurrency(data.Currency);
				created = true;
			}
		} else {
			Debug.LogError("Could not find purchase in default data with ID: " + id);
		}
		return created;
	}

	/// <summary>
	/// Waits until the service reports product information, then for each store product keeps the
	/// earlier price in usd and replaces defaultPrice with the store's price string.
	/// </summary>
	private IEnumerator UpdatedPrices() {
		// update to the correct pricing on startup.
		PlatformIIAPService iap = PlatformServiceRegistry.GetService<PlatformIIAPService>();
		if( iap != null ) {

			yield return new PlatformPredicateRoutine( delegate() {
				return iap.HasProductInformation();
			});

			foreach (PlatformProduct p in iap.GetProducts()) {
				var data = GetPurchaseData(p.ProductName);
				if( data != null ) {
					// usd is filled only while null, so it keeps the price defaultPrice held
					// before the first update; a later pass only refreshes defaultPrice.
					if( data.usd == null ) {
						data.usd = data.defaultPrice;
					}
					data.defaultPrice = p.PriceString;
				} else {
					Debug.LogError("IAP " + p.ProductName + " is not listed in DefaultData" );
				}
			}
		} else {
			// With no IAP service, an empty IAP list in DefaultData is logged as an error.
			if( (m_iap != null) && (m_iap.iaps.Count == 0) ) {
				Debug.LogError( "There are ZERO entries for IAP in DefaultData. Bad Merge?" );
			}
		}

	}
	#endregion
}

}
