/*
 * Shows a paged list of in-app store products and drives purchases and restores through the
 * scene's ItemStore. Start finds the store and the status widgets and builds the first page.
 * Update rebuilds the page once item validation finishes, and it refreshes the status popup every
 * frame. CreateButtons instantiates one prefab per product on the current page and wires each buy
 * button back to OnPurchaseClicked with the product attached. The completion callbacks find
 * buttons through that attachment to disable bought items. Purchase and restore share the
 * waitForServer flag, and each returns early while it is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RenvefenStore : MonoBehaviour {
    public GameObject storeItemPrefab;

    public UIButton scrollNextButton;
    public UIButton scrollPrevButton;
    public UIElement buttonContainer;


    /// <summary>
    /// Set while a purchase or restore request is pending. While set, new requests are ignored and
    /// the status popup shows the wait message.
    /// </summary>
    private bool waitForServer;
    /// <summary>
    /// Holds only the entries of the current page and is cleared whenever the page is rebuilt.
    /// </summary>
    private List<StoreItemUi> purchaseItems;
    private UIElement statusPopup;
    private UITextField statusText;
    /// <summary>
    /// Zero-based page index. Page n shows the products from itemsPerPage*n up to, but not
    /// including, itemsPerPage*(n+1).
    /// </summary>
    private int page;
    private int itemsPerPage = 2;
    /// <summary>
    /// Stays false until item validation has finished, and buy buttons created while it is false
    /// start in the Disabled state.
    /// </summary>
    private bool buttonsEnabled = false;

    private static ItemStore itemStore = null;


    // Use this for initialization
    void Start () {
        itemStore = GameObject.FindObjectOfType(typeof(ItemStore)) as ItemStore;

        if ( null == itemStore ) {
            Debug.LogError( "RenvefenStore: NO ItemStore component present in game!" );
        }


        waitForServer = false;
        purchaseItems = new List<StoreItemUi>();

        // Both widgets start hidden. UpdateStatusText shows them when the store is offline or
        // busy.
        Transform textTransform = FindTransform("statusText");
        if (textTransform != null)
        {
            statusText = textTransform.GetComponent<UITextField>();
            if (statusText != null)
            {
                statusText.gameObject.active = false;
            }
        }
        Transform statusTransform = FindTransform("statusPopup");
        if (statusTransform != null)
        {
            statusPopup = statusTransform.GetComponent<UIElement>();
            if (statusPopup != null)
            {
                statusPopup.gameObject.active = false;
            }
        }

        CreateButtons();

        // restoreNow is a public static request flag. It is consumed here so the restore runs
        // once, after the buttons it will update already exist.
        if (restoreNow)
        {
            restoreNow = false;
            OnRestoreNow();
        }
    }

    private void UpdateStatusText()
    {
        // Offline is checked first, so an offline store shows STORE_OFFLINE even while a request
        // is pending.
        if (!itemStore.isOnline)
        {
            statusText.SetLocalizedText("STORE_OFFLINE");
            SetPopupVisible(true);
        }
        else if (waitForServer)
        {
            statusText.SetLocalizedText("STORE_WAIT_FOR_SERVER");
            SetPopupVisible(true);
        }
        else
        {
            SetPopupVisible(false);
            statusText.SetText(string.Empty);
        }
    }

    private void SetPopupVisible(bool _visible)
    {
        statusText.gameObject.active = _visible;
        statusPopup.gameObject.active = _visible;
    }

    void Update()
    {
        // Runs once. After validation ends with no request pending, the page is rebuilt so buy
        // buttons are created in the Idle state instead of Disabled.
        if (!buttonsEnabled && !itemStore.IsValidatingItems && !waitForServer)
        {
            buttonsEnabled = true;
            RemoveButtons();
            CreateButtons();
        }
        UpdateStatusText();
    }

    private void RemoveButtons()
    {
        Utils.DestroyChildren(buttonContainer.transform);
        purchaseItems.Clear();
    }

    private void CreateButtons()
    {
        IList<StoreItemComponent> available = itemStore.GetAvailableProductsWithoutValidation();

        // Example with itemsPerPage 2 and 5 products: page 2 gives first 4 and last min(6, 5) = 5,
        // so only the fifth product is shown.
        int first = itemsPerPage * page;
        int last  = Mathf.Min(first + itemsPerPage, available.Count);

        for (int i = first; i < last; i++)
        {
            StoreItemUi ui = CreateProductUI(available[i]);
            UIElement uiElement = ui.GetComponent<UIElement>();
            // Entries are stacked by their index within the page. With the default offset (0,
            // -200), the second entry sits at (0, -200).
            uiElement.position = ui.productPositionOffset * (i - first);
            ui.transform.parent = buttonContainer.transform;
        }

        // scroll buttons
        bool displayScrollButtons = available.Count > itemsPerPage;
        // Both scroll buttons appear only when the products do not fit on one page.
        scrollNextButton.gameObject.SetActiveRecursively(displayScrollButtons);
        scrollPrevButton.gameObject.SetActiveRecursively(displayScrollButtons);
    }

    private StoreItemUi CreateProductUI( StoreItemComponent _storeItem )
    {
        // Localized name
        string itemName = LocaManager.GetString(_storeItem.NameLocaId);
        // Localized description
        string itemDesc = LocaManager.GetString(_storeItem.DescriptionLocaId);

        GameObject buttonGo = (GameObject)Instantiate( storeItemPrefab );
        StoreItemUi button = buttonGo.GetComponent<StoreItemUi>();
        button.name = "Button_"+itemName;
        purchaseItems.Add(button);

        
        button.icon.texture = _storeItem.Icon;

        button.descriptionText.SetText( itemDesc );

        // Disable a buyable item (that was already bought
        bool purchased = itemStore.GetProductAmount(_storeItem.ProductId) > 0;
        // A product the store reports with an amount above zero gets the disabled label instead of
        // a price.
        if (purchased )
        {
            DisableButton(button.buyButton);
        }
        else
        {
            // Set price label
            EventListener listener = button.buyButton.gameObject.GetComponent<EventListener>();
            // The listener sends OnPurchaseClicked to this object. The attached PurchaseEventData
            // is also how the purchase and restore callbacks later match buttons to products.
            listener.eventType = CustomEvent.ButtonClick;
            listener.callback = "OnPurchaseClicked";
            listener.target = gameObject;
            listener.userData = new PurchaseEventData(_storeItem);

            string priceLocalised = LocaManager.GetString(_storeItem.priceLocaId);

            SetButtonText(button.buyButton, priceLocalised);
            button.buyButton.SetState(buttonsEnabled ? ButtonState.Idle : ButtonState.Disabled);
        }

        return button;
    }

    private void SetButtonText(UIButton _button, string _text)
    {
        UITextField uiText = _button.gameObject.GetComponentInChildren<UITextField>();
        if (uiText == null)
        {
            Debug.LogWarning("error setting button text - button has no UITextField in children");
            return;
        }

        uiText.SetText(_text);
    }

    private void DisableButton(UIButton _button)
    {
        _button.SetState(ButtonState.Disabled);

        string localStr = LocaManager.GetString("STORE_BUY_BUTTON_DISABLED");
        SetButtonText(_button, localStr);

        // Counters are refreshed on every disable, including those made while a page is being
        // built.
        ReadCounterShop.UpdateCounters();
    }

    private void Destroy()
    {
        if (purchaseItems != null)
        {
            for (int i = purchaseItems.Count - 1; i >= 0; --i)
            {
                Destroy(purchaseItems[i].gameObject);
            }
            purchaseItems = null;
        }
    }

    /// <summary>
    /// Carries the product from the button's EventListener to the click handler.
    /// </summary>
    private sealed class PurchaseEventData : EventData
    {
        public StoreItemComponent storeItem;

        public PurchaseEventData(StoreItemComponent storeItem)
        {
            this.storeItem = storeItem;
        }
    };

    public void OnPurchaseClicked(EventInfo info)
    {
        if (waitForServer)
        {
            return;
        }
        Debug.Log( "OnPurchaseClicked:" + info.caller.ToString());

        PurchaseEventData userData = info.userData as PurchaseEventData;
        if (userData == null)
        {
            return;
        }

        Debug.Log("Purchase Product-ID: " + userData.storeItem.ProductId);

        itemStore.PurchaseItem(userData.storeItem.ProductId, OnPurchaseComplete);
        waitForServer = true;
    }

    private void OnPurchaseComplete(string productId, bool valid)
    {
        // Cleared before the validity check, so a failed purchase also unblocks the store.
        waitForServer = false;

        if (!valid)
        {
            return;
        }

        // Disable the button of the item that was just bought
        for (int i = 0; i < purchaseItems.Count; i++)
        {
            // Only the current page's buttons are searched, and only the first button whose
            // product id matches is disabled.
            UIButton button = purchaseItems[i].buyButton;
            if (button == null)
            {
                continue;
            }

            EventListener eventListener = button.GetComponent<EventListener>();
            if (eventListener != null)
            {
                PurchaseEventData userData = eventListener.userData as PurchaseEventData;

                if (userData != null && userData.storeItem.ProductId == productId)
                {
                    DisableButton(button);
                    break;
                }
            }
        }
    }

    public void OnRestoreClicked(EventInfo info)
    {
        Debug.Log( "OnRestoreClicked:" + info.caller.ToString() );

        string localStr = LocaManager.GetString( "STORE_CONFIRM_RESTORE" );
        GameObject gameObj = GameObject.Find( "Game" );
        
        // The restore does not start here. The confirm dialog sends RestorePurchases to the Game
        // object.
        Game.GetMenuController().Confirm(localStr, gameObj, "RestorePurchases", string.Empty);
    }

    public void OnRestoreNow()
    {
        if (waitForServer)
        {
            return;
        }

        itemStore.RestoreTransactions(OnRestoreComplete);
        waitForServer = true;
    }

    private void OnRestoreComplete( string[] productIds )
    {
        waitForServer = false;

        for (int i = 0; i < purchaseItems.Count; i++ )
        {
            UIButton button = purchaseItems[i].buyButton;

            EventListener eventListener = button.GetComponent<EventListener>();
            PurchaseEventData userData = eventListener.userData as PurchaseEventData;
            if (userData != null)
            {
                // The productIds argument is not read. Each shown product's amount is asked from
                // the store instead, and any product with an amount above zero is disabled.
                int itemCount = itemStore.GetProductAmount(userData.storeItem.ProductId);
                if (itemCount > 0)
                {
                    DisableButton(button);
                }
            }
        }
    }

    public static bool restoreNow = false;

    private Transform FindTransform(string name)
    {
        // Passing true includes inactive children, so the lookup also finds widgets that are
        // currently inactive.
        Transform[] transforms = this.GetComponentsInChildren<Transform>(true);
        foreach (Transform ele in transforms)
        {
            if (ele.name == name)
            {
                return ele;
            }
        }
        return null;
    }

    public void OnNextPage(EventInfo _info)
    {
        ++this.page;
        
        // Example with itemsPerPage 2 and 5 items: 2.5 rounds up to 3 pages, so the page index is
        // capped at 2.
        float pageCount = (float)itemStore.AvailableItems.Count / (float)itemsPerPage;
        int maxPages = (int)(Mathf.Ceil(pageCount) - 1); // "< 0" = no paging!
        this.page = Mathf.Min(this.page, maxPages);
        
        RemoveButtons();
        CreateButtons();
    }
    
    public void OnPrevPage(EventInfo _info)
    {
        --this.page;
        this.page = Mathf.Max(0, this.page);
        
        RemoveButtons();
        CreateButtons();
    }
}
