/*
 * Keeps in-app purchase state for the store items in AvailableItems. Start indexes them by
 * ProductId, stacks their ids for validation and loads saved purchase counts from PlayerPrefs.
 * Update sends the stacked ids once: to ItemStoreConnection on a device, or to delayed coroutines
 * in the editor that imitate the store's replies. Replies reach the private On* handlers as
 * ';'-separated strings. These handlers mark items valid, fire the pending purchase or restore
 * callback and change purchasedProducts. Every count change is written back to PlayerPrefs,
 * encrypted when ENCRYPTION is set with a random key stored beside it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using ItemStoreInterface;



public class ItemStore : MonoBehaviour
{
	/// <summary>
	/// Splits incoming store messages; the saved PlayerPrefs format uses the same ';' separator.
	/// </summary>
	private static char[] MESSAGE_SEPARATOR = { ';' };
	
	/// <summary>
	/// Gets the product id and whether the state message reported "PURCHASED".
	/// </summary>
	public delegate void OnPurchaseComplete( string productId, bool valid );
	/// <summary>
	/// Gets the ids from the restore message; an empty message gives a one-element array holding an
	/// empty string.
	/// </summary>
	public delegate void OnRestoreComplete( string[] productIds );
	
	private static string ITEMSTORE_SAVE = "ItemStore";
	private static string ITEMSTORE_KEY = "ItemStoreKey";
	/// <summary>
	/// The generated key has 32 ASCII characters, so it becomes 32 key bytes for Rijndael.
	/// </summary>
	private static int ITEMSTORE_KEY_LENGTH = 32;
	
	
	/// <summary>
	/// Must keep the same value between saving and loading; data saved under the other setting is
	/// misread, or fails to decode, in LoadProductIDs.
	/// </summary>
	public bool ENCRYPTION = false;
	public bool isOnline = false;
	
	/// <summary>
	/// Stays null in the editor, where the Delayed* coroutines stand in for it.
	/// </summary>
	private ItemStoreConnection itemStoreConnection;
	
	private bool bCanPurchase = false;


	public List<GameObject> AvailableItems;
	private Dictionary<string, StoreItemComponent> storeItems;

	/// <summary>
	/// Null once validation has finished or when there were no items; validationSent marks a batch
	/// that is still awaiting its reply.
	/// </summary>
	private Stack<string> itemsToValidate = null;
	private bool validationSent = false;
	/// <summary>
	/// Holds at most one pending purchase per product id; the entry is removed when that product's
	/// state message is handled.
	/// </summary>
	private Dictionary<string, OnPurchaseComplete> purchaseCallbacks;
	private OnRestoreComplete onRestoreComplete;

	/// <summary>
	/// Consumables keep a running count, non-consumables are stored as 1, and products whose count
	/// falls to 0 are removed.
	/// </summary>
	private Dictionary<string, int> purchasedProducts;


	public bool IsPurchasePossible { get { return bCanPurchase; } }
	
	
	// Use this for initialization
	void Start()
	{
		bCanPurchase = false;
		// Called only for its side effect of setting isOnline.
		isInternetAvailable();
		
		purchaseCallbacks = new Dictionary<string, OnPurchaseComplete>();
		purchasedProducts = new Dictionary<string, int>();

		storeItems = new Dictionary<string, StoreItemComponent>();

		for (int i = 0; i < AvailableItems.Count; ++i)
		{
			StoreItemComponent storeItem = AvailableItems[i].GetComponent<StoreItemComponent>();

			// Entries without a StoreItemComponent are skipped; two items with the same ProductId
			// make Add throw.
			if (storeItem != null)
			{
				storeItem.InitForStore();
				storeItems.Add(storeItem.ProductId, storeItem);
			}
		}

		bool bUnityIAP = true;

		if ( Application.isEditor ) {
			Debug.LogWarning( "ItemStore: running in Editor, no real payment available" );
			// In the editor purchases are allowed at once; on a device this waits for
			// OnBillingSupported.
			bCanPurchase = true;
		} else {
			itemStoreConnection = new ItemStoreConnection( gameObject.name );
		}
		
		// the observer way
		if ( bUnityIAP ) {
			// With no items the stack is never created, so Update sends nothing and
			// IsValidatingItems is false.
			if ( storeItems.Count > 0) {
				itemsToValidate = new Stack<string>();
				foreach ( KeyValuePair<string, StoreItemComponent> kv in storeItems ) {
					itemsToValidate.Push( kv.Key );
				}
				validationSent = false;
			}
		} else
			/* the other way */
		{
			foreach ( KeyValuePair<string, StoreItemComponent> kv in storeItems ) {
				kv.Value.Validate();
			}
		}
		
		// Runs after purchasedProducts is created and while it is still empty, since loading uses
		// Add.
		LoadProductIDs();
	}
	
	// Sends the product ids that Start stacked, once, while none is on its way.
	void Update()
	{
		if ( itemsToValidate == null || itemsToValidate.Count == 0 || validationSent ) {
			return;
		}
		// Set before sending so later frames do not resend; OnProductValidated clears it.
		validationSent = true;
		if ( Application.isEditor ) {
			// Each id gets its own coroutine with a random 1–3 s delay, and each one ends in
			// OnProductValidated.
			while ( itemsToValidate.Count > 0 ) {
				StartCoroutine( DelayedValidation( UnityEngine.Random.Range( 1f, 3f ), itemsToValidate.Pop() ) );
			}
		} else {
			// Sends all ids in one call; Stack.ToArray lists them in pop order, the reverse of
			// push order.
			itemStoreConnection.ValidateProductIds( itemsToValidate.ToArray() );
			itemsToValidate.Clear();
		}
	}

	private bool isInternetAvailable() {
		NetworkReachability networkReachability = Application.internetReachability;
		// Any reachability other than NotReachable counts as online.
		if (networkReachability == NetworkReachability.NotReachable) {
			this.isOnline = false;
		} else {
			this.isOnline = true;
		}
		return this.isOnline;
	}
	
	/// <summary>
	/// Releases the Java-side store object when this component is destroyed.
	/// </summary>
	private void OnDestroy() {
		if ( itemStoreConnection != null ) {
			itemStoreConnection.Destroy();
			itemStoreConnection = null;
		}
	}
	
	public bool IsValidatingItems {
		get {
			// Turns false at the first validation reply after the batch was sent, because that
			// reply nulls the emptied stack.
			return validationSent || itemsToValidate != null;
		}
	}

	public bool HasPurchasedItems {
		get {
			return purchasedProducts.Count > 0;
		}
	}
	
	public void RestoreTransactions( OnRestoreComplete callback ) {
		// Only one restore callback is kept; a new call replaces the earlier one.
		onRestoreComplete = callback;
		if ( Application.isEditor ) {
			StartCoroutine( DelayedRestore( UnityEngine.Random.Range( 1f, 3f ) ) );
		}
		else
		{
			itemStoreConnection.RestoreTransactions();
		}
	}
	
	/// <summary>
	/// Returns false while a purchase for the same id is still pending. A null callback is
	/// accepted, but OnPurchaseStateChanged then skips the count change and only removes the entry.
	/// </summary>
	public bool PurchaseItem( string productId, OnPurchaseComplete callback ) {
		if ( purchaseCallbacks.ContainsKey( productId ) ) {
			return false;
		}
		purchaseCallbacks.Add( productId, callback );
		if ( Application.isEditor ) {
			StartCoroutine( DelayedPurchase( UnityEngine.Random.Range( 1f, 3f ), productId ) );
		}
		else
		{
			itemStoreConnection.PurchaseItem(productId);
		}
		return true;
	}
	
	public IList<StoreItemComponent> GetAvailableProducts() {
		List<StoreItemComponent> availableItems = new List<StoreItemComponent>();
		foreach(KeyValuePair<string, StoreItemComponent> kv in storeItems ) {
			// Only items that a validation reply has marked valid.
			if ( kv.Value.IsValid ) {
				availableItems.Add( kv.Value );
			}
		}
		return availableItems;
	}
	
	public IList<StoreItemComponent> GetAvailableProductsWithoutValidation() {
		List<StoreItemComponent> availableItems = new List<StoreItemComponent>();
		foreach(KeyValuePair<string, StoreItemComponent> kv in storeItems ) {
			availableItems.Add( kv.Value );
		}
		return availableItems;
	}
	
	public StoreItemComponent FindProduct( string productId ) {
		StoreItemComponent item = null;
			if ( !storeItems.TryGetValue( productId, out item ) ) {
				return null;
			}
		return item;
	}
	
	public int GetProductAmount( string productId ) {
		int count = 0;
		// Yields 0 for products never bought or fully used up.
		if ( purchasedProducts.TryGetValue( productId, out count ) ) {
			return count;
		}
		return 0;
	}
	
	public void OnReduceItemAmount( string productId, int difference ) {
		// Only negative differences are applied. For example, -1 on a consumable with count 3
		// leaves 2. Non-consumables never change here, because ChangeProductAmount ignores
		// negative amounts for them.
		if ( difference >= 0 ) {
			return;
		}
		ChangeProductAmount( productId, difference );
		SaveProductChange();
	}


	//received a billing supported message
	private void OnBillingSupported(string message)
	{
		Debug.Log("OnBillingSupported: " + message);
		// Exact, case-sensitive match on "true".
		if("true" == message)
		{
			bCanPurchase = true;
			Debug.Log("... billing is possible");
		}
		else
		{
			Debug.Log("... billing is NOT possible");
		}
		// Whatever the message, bCanPurchase ends up true after this step.
		if ( !bCanPurchase )
		{
			Debug.Log("Amazon Billing Sandbox mode!");
            bCanPurchase = true;
         }
	}

	//received a purchase state changed message
	private void OnPurchaseStateChanged(string message)
	{
		Debug.Log("OnPurchaseStateChanged: " + message);
		// Expects "STATE;productId", e.g. "PURCHASED;sku1" gives components[0] "PURCHASED" and
		// components[1] "sku1". A message without ';' throws at components[1].
		string[] components = message.Split( MESSAGE_SEPARATOR );
		
		StoreItemComponent item = null;
		// Replies for ids not in storeItems, or with no pending purchase, are ignored.
		if ( !storeItems.TryGetValue( components[1], out item ) ) {
			return;
		}
		OnPurchaseComplete callback = null;
		if ( !purchaseCallbacks.TryGetValue( components[1], out callback ) ) {
			return;
		}
		if ( callback != null ) {
			bool valid = "PURCHASED" == components[0];

			if ( valid ) {
				// The count is changed and saved before the callback, so the callback already sees
				// the new GetProductAmount.
				ChangeProductAmount( components[1], 1 );
				SaveProductChange();
			}
		
				callback( components[1], valid );
		}
		// Frees the id so PurchaseItem accepts it again.
		purchaseCallbacks.Remove( components[1] );
	}

	//received a request purchase message
	private void OnRequestPurchase(string message)
	{
		Debug.Log("OnRequestPurchase: " + message);
	}

	//received restore transactions message
	private void OnRestoreTransactions(string message)
	{
		Debug.Log("OnRestoreTransactions: " + message);
		// Each listed id is counted once; ids not in storeItems, such as the empty string from the
		// editor mock, are skipped by ChangeProductAmount. Restoring a consumable again adds 1
		// each time.
		string[] productsIds = message.Split( MESSAGE_SEPARATOR );
		for ( int i = 0; i < productsIds.Length; ++i ) {
			ChangeProductAmount( productsIds[i], 1);
		}
		SaveProductChange();
		if ( onRestoreComplete != null ) {
			onRestoreComplete( productsIds );
		}
	}

	private void OnProductValidated(string message) {
		Debug.Log("OnProductValidated: " + message);
		// Only the first ';'-separated component is used as the id.
		if ( !string.IsNullOrEmpty(message) ) {
			string productId = null;
			string[] components = message.Split( MESSAGE_SEPARATOR );
			productId = components[0];
			if ( productId != null ) {
				StoreItemComponent item;
				if ( storeItems.TryGetValue( productId, out item ) ) {
					item.Validate();
				}
			}
		}
		// Lets Update send again and drops the emptied stack.
		if ( validationSent ) {
			validationSent = false;
			if ( itemsToValidate != null && itemsToValidate.Count == 0 ) {
				itemsToValidate = null;
			}
		}
	}

	/// <summary>
	/// Traces: a missing consumable with +1 is added with 1; a consumable at 2 with -2 reaches 0
	/// and is removed; a negative change on a missing entry does nothing. A non-consumable is added
	/// as 1 on its first positive change and is otherwise left alone.
	/// </summary>
	private void ChangeProductAmount( string productId, int difference ) {
		StoreItemComponent item = null;
		if ( !storeItems.TryGetValue( productId, out item ) ) {
			return;
		}
		
		if ( item.Consumable ) {
			int count;
			if ( !purchasedProducts.TryGetValue( productId, out count ) ) {
				if ( difference > 0 ) {
					purchasedProducts.Add( productId, difference );
				}
			} else {
				count += difference;
				if ( count <= 0 ) {
					purchasedProducts.Remove(productId);
				} else {
					purchasedProducts[productId] = count;
				}
			}
		}
		else if ( difference > 0 && !purchasedProducts.ContainsKey( productId ) ) {
			purchasedProducts.Add( productId, 1 );
		}
	}


	private void LoadProductIDs() {

		// Both keys are required; SaveProductChange always writes the key entry, even without
		// encryption.
		if ( !PlayerPrefs.HasKey( ITEMSTORE_SAVE ) || !PlayerPrefs.HasKey( ITEMSTORE_KEY ) ) {
			Debug.Log( "no saved purchased products found in player prefs" );
			return;
		}

		Debug.Log( "loading saved products..." );
		string value;
		if ( ENCRYPTION ) {
			string encryptionKey = PlayerPrefs.GetString( ITEMSTORE_KEY );
			string encryptedValue = PlayerPrefs.GetString( ITEMSTORE_SAVE );
			value = DecryptString( encryptedValue, encryptionKey );
		} else {
			value = PlayerPrefs.GetString( ITEMSTORE_SAVE );
		}
		
		Debug.Log( "saved value: " + value );


		// Saved as "id;amount;" pairs. "a;2;b;1;" splits into 5 parts with an empty last one, and
		// 5 / 2 = 2 pairs are read. A malformed amount makes int.Parse throw, and a repeated id
		// makes Add throw.
		string[] components = value.Split( new char[]{ ';' } );
		int count = components.Length / 2;
		for ( int i = 0; i < count; ++i ) {
			string productId = components[i*2];
			int amount = int.Parse( components[i*2+1] );
			
			purchasedProducts.Add( productId, amount );
			Debug.Log( "Purchased: '" + productId + "' Amount: " + amount );
		}
	}
	
	private void SaveProductChange() {

		// The key is generated once, on the first save, and kept for all later saves and loads.
		if ( !PlayerPrefs.HasKey( ITEMSTORE_KEY ) ) {
			// initial save... generate key
			string encryptionKey = RandomString( ITEMSTORE_KEY_LENGTH );
			PlayerPrefs.SetString( ITEMSTORE_KEY, encryptionKey );
		}


		// Rewrites the whole dictionary every time, e.g. {a:2, b:1} becomes "a;2;b;1;".
		StringBuilder builder = new StringBuilder();
			foreach ( KeyValuePair<string, int> kv in purchasedProducts ) {
				builder.Append( kv.Key );
				builder.Append( ";" );
				builder.Append( kv.Value.ToString() );
				builder.Append( ";" );
			}
		if ( ENCRYPTION ) {
			string encryptionKey = PlayerPrefs.GetString( ITEMSTORE_KEY );
			string encryptedValue = EncryptString( builder.ToString(), encryptionKey );
			PlayerPrefs.SetString( ITEMSTORE_SAVE, encryptedValue );
		} else {
			PlayerPrefs.SetString( ITEMSTORE_SAVE, builder.ToString() );
		}
	}

	#region Unity Editor mock call functions
	/// <summary>
	/// Editor mock: passes the bare product id as the validation message.
	/// </summary>
	IEnumerator DelayedValidation(float seconds, string productId ) {
		Debug.Log( "DelayedValidation: " + seconds + " for " + productId );
		yield return new WaitForSeconds( seconds );
		this.OnProductValidated( productId );
	}

	IEnumerator DelayedPurchase(float seconds, string productId ) {
		Debug.Log( "DelayedPurchase: " + seconds + " for " + productId );
		yield return new WaitForSeconds( seconds );
		// Editor mock: always reports a successful purchase in the "STATE;productId" form.
		this.OnPurchaseStateChanged( "PURCHASED;" + productId );
	}
	
	IEnumerator DelayedRestore(float seconds ) {
		Debug.Log( "DelayedRestore: " + seconds );
		yield return new WaitForSeconds( seconds );
		
		// Editor mock: an empty restore restores nothing.
		this.OnRestoreTransactions( string.Empty );
	}
	#endregion
	
	private static string ASCIIList = "abcdefghijklmnopqrstuvwxyz01234567890";
	/// <summary>
	/// Each character is picked from ASCIIList by a 4-byte value from the cryptographic
	/// RandomNumberGenerator, reduced by a modulo.
	/// </summary>
	private static string RandomString( long Length )
	{
		System.Security.Cryptography.RandomNumberGenerator rnd = System.Security.Cryptography.RandomNumberGenerator.Create();
		StringBuilder builder = new StringBuilder();
		byte[] buffer = new byte[4];

		for ( long i = 0; i < Length; ++i )
		{
			rnd.GetBytes( buffer );
			uint value = System.BitConverter.ToUInt32( buffer, 0 );
			builder.Append( ASCIIList[(int)( value % (uint)( ASCIIList.Length - 1 ) )] );
		}
		return builder.ToString();
	}
	
	/// <summary>
	/// Encrypts the UTF-8 bytes with Rijndael, using the ASCII bytes of strKey as key and a fixed
	/// IV, and returns Base64. The key must be 16, 24 or 32 bytes long, which the 32-character
	/// generated key meets.
	/// </summary>
	private string EncryptString( string ClearText, string strKey )
	{
		
		Debug.Log( "Encrypting string: " + ClearText );
		byte[] clearTextBytes = System.Text.Encoding.UTF8.GetBytes( ClearText );
		System.Security.Cryptography.SymmetricAlgorithm rijn = System.Security.Cryptography.Rijndael.Create();
		System.IO.MemoryStream ms = new System.IO.MemoryStream();
		byte[] Encrypted;
		byte[] rgbIV = System.Text.Encoding.ASCII.GetBytes("ryojvlzmdalyglrj");
		byte[] key = System.Text.Encoding.ASCII.GetBytes(strKey);
		Debug.Log( "rijn: " + rijn );
		System.Security.Cryptography.ICryptoTransform encryptor = rijn.CreateEncryptor(key,rgbIV);
		
		System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream( ms, encryptor, System.Security.Cryptography.CryptoStreamMode.Write );
		cs.Write( clearTextBytes, 0, clearTextBytes.Length );
		// Close flushes the final padded block into ms; reading ms before this would lose it.
		cs.Close();
		
		Encrypted = ms.ToArray();

		string EncStr = System.Convert.ToBase64String(Encrypted);
		return EncStr;
	}
	
	/// <summary>
	/// Reverses EncryptString with the same key and IV; malformed Base64, or data from another key,
	/// throws.
	/// </summary>
	private string DecryptString( string EncryptedText, string strKey )
	{
		byte[] encrypted = System.Convert.FromBase64String( EncryptedText );
		System.IO.MemoryStream ms = new System.IO.MemoryStream();
		byte[] tmp;
		System.Security.Cryptography.SymmetricAlgorithm rijn = System.Security.Cryptography.Rijndael.Create();
		byte[] rgbIV = System.Text.Encoding.ASCII.GetBytes("ryojvlzmdalyglrj");
		byte[] key = System.Text.Encoding.ASCII.GetBytes(strKey);
		
		System.Security.Cryptography.ICryptoTransform decryptor = rijn.CreateDecryptor(key,rgbIV);
		
		System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream( ms, decryptor, System.Security.Cryptography.CryptoStreamMode.Write );
		cs.Write( encrypted, 0, encrypted.Length );
		cs.Close();
		
		tmp = ms.ToArray();
		
		string strOutput = System.Text.Encoding.UTF8.GetString( tmp );
		return strOutput;
	}
}
