/*
 * Connects in-app purchase calls in managed code to native functions in the "game" library, and
 * turns their callback results into managed values. Purchase, restore and refresh are
 * asynchronous: a ServiceResponseHandle is passed to native code as an IntPtr, and
 * OnResponseCallback later looks it up and fulfills it with a response code. Queries and consume
 * calls are synchronous: a Core.Tuple holder is kept reachable by a GCHandle while the native
 * function fills it through a static callback, and the handle is freed before the holder's
 * contents are returned. Counts and flags come straight from int return values.
 */
using System;
using System.Collections.Generic;
using Dalrovik.Platform.Core;
using Dalrovik.Platform.Extensions;
using Newtonsoft.Json;
using AOT;
using System.Runtime.InteropServices;

namespace Dalrovik.Platform.IAP
{
	// Inside the namespace so that Core.Tuple wins over System.Tuple.
	using Dalrovik.Platform.Core;
	public sealed class IAPService : IIAPService
	{
		#region DLLImports

		/// <summary>
		/// Each callback argument below is a delegate to one of the static callbacks in this class.
		/// Each IntPtr argument is the handle that the callback expects as its first argument.
		/// </summary>
		[DllImport("game")]
		extern static private void BFIAPPurchaseProduct(OnResponseDelegate callabck, IntPtr handle, string productName);

		[DllImport("game")]
		extern static private void BFIAPConsumeOutstandingPurchases(OnPurchasedProductsDelegate callback, IntPtr handle);

		[DllImport("game")]
		extern static private void BFIAPConsumeOutstandingVerificationFailedPurchases(OnPurchasedProductsDelegate callback, IntPtr handle);

		[DllImport("game")]
		extern static private void BFIAPConsumePurchases(OnPurchasedProductsDelegate callback, IntPtr handle, string productName);

		[DllImport("game")]
		extern static private void BFIAPConsumeVerificaionFailedPurchases(OnPurchasedProductsDelegate callback, IntPtr handle, string productName);

		[DllImport("game")]
		extern static private int BFIAPGetProductNames(GetProductNamesDelegate callback, IntPtr handle);

		[DllImport("game")]
		extern static private int BFIAPGetProduct(GetProductsDelegate callback, IntPtr handle, string productName);

		[DllImport("game")]
		extern static private int BFIAPGetProducts(GetProductsDelegate callback, IntPtr handle);

		[DllImport("game")]
		extern static private int BFIAPNumberPurchasedForProduct(string productName);

		[DllImport("game")]
		extern static private int BFIAPTotalNumberOfProductPurchased();
	
		[DllImport("game")]
		extern static private int BFIAPCanPurchase();

		[DllImport("game")]
		extern static private int BFIAPHasProductInformation();

		[DllImport("game")]
		extern static private void BFIAPClearPurchaseHistory();

		[DllImport("game")]
		extern static private void BFIAPRestorePurchases(OnResponseDelegate callback, IntPtr handle);

		[DllImport("game")]
		extern static private void BFIAPRefreshProducts(OnResponseDelegate callback, IntPtr handle);

		[DllImport("game")]
		extern static private void BFIAPGetRestoreKey(OnGetRestoreKeyDelegate callback, IntPtr handle);

		#endregion

		#region Callbacks delegates

		/// <summary>
		/// Shared by PurchaseProduct, RestorePurchases and RefreshProducts. The native int is cast
		/// to IAPResponseCode, so both sides must use the same numbering.
		/// </summary>
		private delegate void OnResponseDelegate(IntPtr handle, int responseCode);
		/// <summary>
		/// MonoPInvokeCallback marks this static method so that native code can call it under
		/// ahead-of-time compilation.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnResponseDelegate))]
		static private void OnResponseCallback(IntPtr handle, int responseCode)
		{
			// Turns the IntPtr back into the handle that the calling method created. A null result
			// means no handle was found, and the response is dropped.
			var serviceResponseHandle = ServiceResponseHandle<IAPResponseCode>.ServiceResponseHandleFromIntPtr(handle);
			if (serviceResponseHandle != null)
			{
				serviceResponseHandle.Fulfill((IAPResponseCode)responseCode);
			}
		}

		/// <summary>
		/// Receives a JSON byte buffer and its length. All four Consume methods share this
		/// callback.
		/// </summary>
		private delegate void OnPurchasedProductsDelegate(IntPtr handle, int jsonBytesLength, IntPtr jsonBytes);
		[MonoPInvokeCallback(typeof(OnPurchasedProductsDelegate))]
		static private void OnPurchasedProductsCallback(IntPtr handle, int jsonBytesLength, IntPtr jsonBytes)
		{
			GCHandle gcHandle;
			// When GetGCHandle returns false, the holder is left untouched.
			if (handle.GetGCHandle(out gcHandle))
			{
				var holder = (Tuple<List<PurchasedProduct>>)gcHandle.Target;
				// With zero length the holder keeps the empty list the caller created, so the
				// caller returns an empty list rather than null.
				if (jsonBytesLength > 0)
				{
					var jsonString = MarshalExtensions.IntPtrByteArrayToString(jsonBytes, jsonBytesLength);
					// The deserialized list replaces the holder's list rather than being merged
					// into it.
					holder.Item1 = JsonConvert.DeserializeObject<List<PurchasedProduct>>(jsonString);
				}
			}
	    }
	


		/// <summary>
		/// names points to an array of namesLength native string pointers, not to JSON.
		/// </summary>
		private delegate void GetProductNamesDelegate(IntPtr handle, int namesLength, IntPtr names);
		[MonoPInvokeCallback(typeof(GetProductNamesDelegate))]
		static private void GetProductNamesCallback( IntPtr handle, int namesLength, IntPtr names )
		{
			GCHandle gcHandle;
			if (handle.GetGCHandle(out gcHandle))
			{
				var holder = (Tuple<List<string>>)gcHandle.Target;
				if (namesLength > 0)
				{
					var namePtrSection = new IntPtr[namesLength];
					// Copies the pointer array first. For namesLength 3, three IntPtr values are
					// copied, and each is then read as a null-terminated ANSI string.
					Marshal.Copy(names, namePtrSection, 0, namesLength);
					foreach (IntPtr namePtr in namePtrSection)
					{
						// Appends to the empty list that GetProductNames created, keeping the
						// native order.
						holder.Item1.Add(Marshal.PtrToStringAnsi(namePtr));
					}
				}
			}
		}

		/// <summary>
		/// Shared by GetProduct and GetProducts, so even a single product is read as a JSON list.
		/// </summary>
		private delegate void GetProductsDelegate(IntPtr handle, int jsonBytesLength, IntPtr jsonBytes);
		[MonoPInvokeCallback(typeof(GetProductsDelegate))]
		static private void GetProductsCallback(IntPtr handle, int jsonBytesLength, IntPtr jsonBytes)
		{
			GCHandle gcHandle;
			if (handle.GetGCHandle(out gcHandle))
			{
				var holder = (Tuple<List<Product>>)gcHandle.Target;
				if (jsonBytesLength > 0)
				{
					var jsonString = MarshalExtensions.IntPtrByteArrayToString(jsonBytes, jsonBytesLength);
					holder.Item1 = JsonConvert.DeserializeObject<List<Product>>(jsonString);
				}
			}

		}
        
		private delegate void OnGetRestoreKeyDelegate(IntPtr handle, string restoreKey);
		[MonoPInvokeCallback(typeof(OnGetRestoreKeyDelegate))]
		static private void OnGetRestoreKeyCallback(IntPtr handle, string restoreKey)
		{
			GCHandle gcHandle;
			if (handle.GetGCHandle(out gcHandle))
			{
				var holder = (Tuple<string>)gcHandle.Target;
				// Assigned unconditionally, so a null key from native code replaces the
				// String.Empty that GetRestoreKey set.
				holder.Item1 = restoreKey;
			}
		}
		#endregion Callbacks

		#region IIAPService Members

		/// <summary>
		/// Returns at once. The ServiceResponse is fulfilled later, when native code calls
		/// OnResponseCallback with this handle.
		/// </summary>
		public ServiceResponse<IAPResponseCode> PurchaseProduct(string productName)
		{
			var serviceResponseHandle = new ServiceResponseHandle<IAPResponseCode>();
			BFIAPPurchaseProduct(OnResponseCallback, serviceResponseHandle.GCHandleAsIntPtr, productName);
			return serviceResponseHandle.ServiceResponse;
		}

		/// <summary>
		/// Keeps the holder reachable through a GCHandle only for the synchronous native call. The handle is
		/// freed right after, so the native side must not keep it.
		/// </summary>
		public List<PurchasedProduct> ConsumeOutstandingPurchases()
		{
			var holder = Tuple.Create(new List<PurchasedProduct>());
			var gcHandle = GCHandle.Alloc(holder);
			BFIAPConsumeOutstandingPurchases(OnPurchasedProductsCallback, (IntPtr)gcHandle);
			gcHandle.Free();
			return holder.Item1;
		}
	    
		/// <summary>
		/// Same pattern as ConsumeOutstandingPurchases, but asks native code for purchases whose
		/// verification failed.
		/// </summary>
		public List<PurchasedProduct> ConsumeOutstandingVerificationFailedPurchases()
		{
			var holder = Tuple.Create(new List<PurchasedProduct>());
			var gcHandle = GCHandle.Alloc(holder);
			BFIAPConsumeOutstandingVerificationFailedPurchases(OnPurchasedProductsCallback, (IntPtr)gcHandle);
			gcHandle.Free();
			return holder.Item1;
		}

		/// <summary>
		/// Consumes only purchases of productName. The result is empty when native code sends no
		/// bytes.
		/// </summary>
		public List<PurchasedProduct> ConsumePurchases( string productName )
		{
			var holder = Tuple.Create(new List<PurchasedProduct>());
			var gcHandle = GCHandle.Alloc(holder);
			BFIAPConsumePurchases(OnPurchasedProductsCallback, (IntPtr)gcHandle, productName );
			gcHandle.Free();
			return holder.Item1;
		}

		public List<PurchasedProduct> ConsumeVerificationFailedPurchases(string productName)
		{
			var holder = Tuple.Create(new List<PurchasedProduct>());
			var gcHandle = GCHandle.Alloc(holder);
			BFIAPConsumeVerificaionFailedPurchases(OnPurchasedProductsCallback, (IntPtr)gcHandle, productName);
			gcHandle.Free();
			return holder.Item1;
		}

		public List<string> GetProductNames()
		{
			var holder = Tuple.Create(new List<string>());
			var gcHandle = GCHandle.Alloc(holder);
			BFIAPGetProductNames(GetProductNamesCallback, (IntPtr)gcHandle);
			gcHandle.Free();
			return holder.Item1;
		}

		/// <summary>
		/// Takes the first element of the list the callback produced, or returns null when the list
		/// is empty. For a two-element list, only the first Product is returned.
		/// </summary>
		public Product GetProduct(string productName)
		{
			var holder = Tuple.Create(new List<Product>());
			var gcHandle = GCHandle.Alloc(holder);
			BFIAPGetProduct(GetProductsCallback, (IntPtr)gcHandle, productName);
			gcHandle.Free();
			return (holder.Item1.Count > 0 ? holder.Item1[ 0 ] : null);
		}

		public List<Product> GetProducts()
		{
			var holder = Tuple.Create(new List<Product>());
			var gcHandle = GCHandle.Alloc(holder);
			BFIAPGetProducts(GetProductsCallback, (IntPtr)gcHandle);
			gcHandle.Free();
			return holder.Item1;
		}

		public int NumberPurchasedForProduct(string productName)
		{
			return BFIAPNumberPurchasedForProduct(productName);
		}

		public int TotalNumberOfProductsPurchased()
		{
			return BFIAPTotalNumberOfProductPurchased();
		}

		/// <summary>
		/// CanPurchase and HasProductInformation both turn a native int into a bool with ToBool.
		/// </summary>
		public bool CanPurchase()
		{
			return BFIAPCanPurchase().ToBool();
		}

		public bool HasProductInformation()
		{
			return BFIAPHasProductInformation().ToBool();
		}

		public void ClearPurcahseHistory()
		{
			BFIAPClearPurchaseHistory();
		}

		/// <summary>
		/// Asynchronous, like PurchaseProduct: the outcome comes back through OnResponseCallback.
		/// </summary>
		public ServiceResponse<IAPResponseCode> RestorePurchases()
		{
			var serviceResponseHandle = new ServiceResponseHandle<IAPResponseCode>();
			BFIAPRestorePurchases(OnResponseCallback, serviceResponseHandle.GCHandleAsIntPtr );
			return serviceResponseHandle.ServiceResponse;
		}

		/// <summary>
		/// Asynchronous like RestorePurchases; the response code arrives through
		/// OnResponseCallback.
		/// </summary>
		public ServiceResponse<IAPResponseCode> RefreshProducts()
		{
			var serviceResponseHandle = new ServiceResponseHandle<IAPResponseCode>();
			BFIAPRefreshProducts(OnResponseCallback, serviceResponseHandle.GCHandleAsIntPtr);
			return serviceResponseHandle.ServiceResponse;
		}

		public string GetRestoreKey()
		{
			// Starts as String.Empty, which is returned if the callback never runs.
			var gcHolder = Tuple.Create(String.Empty);
			var gcHandle = GCHandle.Alloc(gcHolder);
			BFIAPGetRestoreKey(OnGetRestoreKeyCallback, (IntPtr)gcHandle);
			gcHandle.Free();
			return gcHolder.Item1;
		}
		#endregion IIAPService interface implementation
	}
}
