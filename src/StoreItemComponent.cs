/*
 * Store data for one item on a GameObject. ProductId returns amazonSKU, and a validated flag is
 * cleared by InitForStore and set by Validate.
 */
using UnityEngine;

public class StoreItemComponent : MonoBehaviour {
	
	public string appleSKU;
	public string amazonSKU;
	public string googleSKU;
	
	public string NameLocaId;
	public string DescriptionLocaId;
	public string priceLocaId;

	public Texture2D Icon;
	public bool Consumable;

	public string ProductId { get { return amazonSKU; } }
	private bool validated;
	public bool IsValid { get { return validated; } }

	public void InitForStore() {
		validated = false;
	}

	public void Validate() {
		validated = true;
	}
}
