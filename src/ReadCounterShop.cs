using UnityEngine;

/// <summary>
/// A badge that shows how many of the store's products are not yet owned; it hides at 0.
/// </summary>
public class ReadCounterShop : MonoBehaviour
{
	ItemStore store;

	public void Update()
	{
		UpdateCounter();
	}

	public static void UpdateCounters()
	{
		foreach (ReadCounterShop counter in FindObjectsOfType(typeof(ReadCounterShop)))
		{
			counter.UpdateCounter();
		}
	}

	void UpdateCounter()
	{
		if (store == null)
			store = (ItemStore)FindObjectOfType(typeof(ItemStore));

		int unread = 0;
		foreach (StoreItemComponent product in store.GetAvailableProductsWithoutValidation())
		{
			if (store.GetProductAmount(product.ProductId) == 0)
				unread++;
		}

		GetComponentInChildren<UITextField>().SetText(unread.ToString());
		gameObject.SetActiveRecursively(unread > 0);
	}
}
