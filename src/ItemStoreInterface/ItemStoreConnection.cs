/*
 * Wraps a Java store object created through Unity's Android bridge. The constructor passes it the
 * current activity and the name of the GameObject that receives replies, then asks at once whether
 * billing is supported. Each method forwards one call to the Java object.
 */
using System.Text;
using UnityEngine;

namespace ItemStoreInterface {
	public class ItemStoreConnection {
		private AndroidJavaObject itemStoreInterface = null;

		public ItemStoreConnection( string callbackObject ) {
			Debug.Log( "ItemStore: Android specific initialization" );
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					itemStoreInterface = new AndroidJavaObject(
					"com.brinoza.tools.amazon.ItemStore",
					currentActivity,
					callbackObject);
				}
			}
			if ( itemStoreInterface != null ) {
				Debug.Log( "ItemStore: interface created, check for billing support" );
				itemStoreInterface.Call<bool>("checkBillingSupport");
			} else {
				Debug.Log( "ItemStore: failed to create interface" );
			}
		}

		public void Destroy() {
			if ( itemStoreInterface != null ) {
				itemStoreInterface.Call( "onDestroy" );
				itemStoreInterface = null;
			}
		}

		public void RestoreTransactions() {
			itemStoreInterface.Call<bool>("restorePurchasedItems");
		}

		public void ValidateProductId( string productId ) {
		}

		/// <summary>
		/// Joins ids with ';', e.g. {a, b} becomes "a;b". productIds must hold at least one
		/// element, since index 0 is read without a check.
		/// </summary>
		public void ValidateProductIds( string[] productIds ) {
			StringBuilder builder = new StringBuilder();
			builder.Append( productIds[0] );
			for ( int i = 1; i < productIds.Length; ++i ) {
				builder.Append( ";" );
				builder.Append( productIds[i] );
			}
			itemStoreInterface.Call( "validateProducts", builder.ToString() );
		}

		public void PurchaseItem( string productId ) {
			itemStoreInterface.Call<bool>( "purchaseItem", productId, string.Empty );
		}
	}
}
