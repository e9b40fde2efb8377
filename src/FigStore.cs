/*
 * Runs an in-game-currency store whose items are grouped in categories and found by linear scans
 * that return the first match by storeID or name. A caller sets the player's funds with
 * SetTotalCurrency, opens the confirm screen with ShowPurchaseMenu (which also records
 * currentMenu), and then calls PurchaseStoreItemWithID. A purchase that passes the price check
 * goes to ProductPurchased. That method flags the item, notifies its update menu, saves through
 * FigSave and pauses input for a two-second coroutine that brings currentMenu back. SaveData and
 * LoadData persist each item's purchased and active flags per category.
 */
using UnityEngine;
using System.Collections;

public class FigStore : FigSave
{
    
    public FigMenu BuyConfirmScreen;
    public FigMenu CurrenyAmountScreen;
    public FigMenu menuPurchasing;
    public FigMenu menuFailed;
    public FigMenu menuSuccessful;
    /// <summary>
    /// Menu that was open when ShowPurchaseMenu ran. The not-enough-funds path hides it and both
    /// result coroutines show it again, so it must be set before a purchase is attempted.
    /// </summary>
    public FigMenu currentMenu;
    /// <summary>
    /// When true, PurchaseStoreItemWithID sets the item's price to 0 and completes the purchase
    /// without checking TotalCurrencyAmount.
    /// </summary>
    public bool debugFreeStuff = false;
    /// <summary>
    /// When true, ProductPurchased marks items as purchased in memory but skips Save.
    /// </summary>
    public bool debugNoSave = false;
    
    /// <summary>
    /// Every lookup searches this in array order, so with a duplicate storeID or name the item in
    /// the earliest category wins.
    /// </summary>
    public FigStoreCatergory[] storeCatergory;
    /// <summary>
    /// This class changes it only in SetTotalCurrency; purchases compare prices against it but do
    /// not subtract from it.
    /// </summary>
    public float TotalCurrencyAmount;
    
    /// <summary>
    /// Set in OnEnable and cleared in OnDisable, so it is null while the store is disabled;
    /// FigStoreProduct reads it in Start and every frame.
    /// </summary>
    public static  FigStore instance = null;
    
    public FigStore()
    {
        
        
    }
    
    //----------------------------------------------------------------------
    // Custom callback funtion(s) called when this script becomes disabled.
    //----------------------------------------------------------------------
    private void OnDisable()
    {
        // Clears the shared reference even when a different FigStore set it later, so disabling
        // any FigStore leaves instance null.
        instance = null;

    }
    
    //----------------------------------------------------------------------
    // Custom callback funtion(s) called when this script becomes enabled.
    //----------------------------------------------------------------------
    void OnEnable()
    {
        instance = this;
        
    }
    
        //-----------------------------------------------------------------------------
        // isStoreItemActiveWithID
        //
        // Is a store item the active one in its catergory
        //-----------------------------------------------------------------------------
    public bool isStoreItemActiveWithID(string inID)
    {
        // GetStoreItemWithID returns null for an unknown ID and isActive is read without a check,
        // so the ID must exist.
        FigStoreItem object01 = GetStoreItemWithID(inID);
        if(object01.isActive){
            return true;
        }
        return false;
    }
    
        //-----------------------------------------------------------------------------
        // SetActiveInCatergoryWithID
        //
        // Set a store item as active in a catergory
        //-----------------------------------------------------------------------------
    public void SetActiveInCatergoryWithID(string inCatergoryName, string inID)
    {
        // Each item in the category ends with isActive equal to whether its storeID matches. For
        // example, IDs a, b, c with inID b leave only b active, and an ID not in the category
        // clears them all. The category must exist, since the lookup result is used without a null
        // check.
        FigStoreCatergory object01 = GetStoreCatergoryWithName(inCatergoryName);
        foreach(FigStoreItem itemInCatergory in object01.StoreItems){
            if(itemInCatergory.storeID == inID){
                itemInCatergory.isActive = true;
            }
            else
            {
                itemInCatergory.isActive = false;
            }
        }
    }
    
        //-----------------------------------------------------------------------------
        // SetStoreItemSpriteWithID
        //
        // Sets the sprite/image for a StoreItem that will be used to represent the product
        //-----------------------------------------------------------------------------
    public void SetStoreItemSpriteWithID(string inID, FigSprite inSprite)
    {
        FigStoreItem object01 = GetStoreItemWithID(inID);
        if(object01 != null)
        {
            object01.sprite = inSprite;
        }
        else
        {
            Debug.Log("FigStore:  Unable to find STORE item with storeID " + inID);
        }
        
    }
    
    
        //-----------------------------------------------------------------------------
        // SetStoreItemUpdateMenuWithID
        //
        // Take a menu and ties it to a storeItem. In this case it will update the 
        // interface when the item is purchased.
        //-----------------------------------------------------------------------------
    public void SetStoreItemUpdateMenuWithID(string inID, FigMenu inMenu){
        FigStoreItem object01 = GetStoreItemWithID(inID);
        if(object01 != null)
        {
            object01.updateMenu = inMenu;
        }
        else
        {
            Debug.Log("FigStore:  Unable to find STORE item with storeID " + inID);
        }
    }
    
    
        //-----------------------------------------------------------------------------
        // GetStoreItemWithName
        //
        // attempts to find an purchasable item and return it
        //-----------------------------------------------------------------------------
    public FigStoreItem GetStoreItemWithName(string inName)
    {
        // Matches on the item's name rather than its storeID; if nothing matches, the miss is
        // logged and null is returned.
        foreach(FigStoreCatergory itemType in storeCatergory){
            foreach(FigStoreItem itemInType in itemType.StoreItems){
                if(itemInType.name == inName){
                    return itemInType;
                }
            }
        } 
        
        Debug.Log("FigStore:  Unable to find STORE item with name " + inName);
        return null;
    }
    
        //-----------------------------------------------------------------------------
        // GetStoreItemWithID
        //
        // attempts to find an purchasable item and return it
        //-----------------------------------------------------------------------------
    public FigStoreItem GetStoreItemWithID(string inID)
    {
        // Every ID-based method in this class resolves items through this scan, which makes one
        // pass over all items of all categories.
        foreach(FigStoreCatergory itemType in storeCatergory){
            foreach(FigStoreItem itemInType in itemType.StoreItems){
                if(itemInType.storeID == inID){

                    return itemInType;
                }
            }
        } 
        
        Debug.Log("FigStore:  Unable to find STORE item with storeID " + inID);
        return null;
    }
    
        //-----------------------------------------------------------------------------
        // GetStoreCatergoryWithName
        //
        // attempts to find a catergory and return it
        //-----------------------------------------------------------------------------
    public FigStoreCatergory GetStoreCatergoryWithName(string inName)
    {
        // Category names are also the save keys used by SaveData and LoadData.
        foreach(FigStoreCatergory itemType in storeCatergory){
           if(itemType.name == inName){
                return itemType;
            }
        } 
        
        Debug.Log("FigStore:  Unable to find STORE Catergory with name " + inName);
        return null;
    }
    
        
        
        
        //-----------------------------------------------------------------------------
        // IsItemUnlockedWithID
        //
        // return whether this store item has been purchased
        //-----------------------------------------------------------------------------
    public bool IsItemUnlockedWithID(string inID)
    {
        // An unknown ID is logged twice, once by the lookup and once here, and is reported as not
        // unlocked.
        FigStoreItem object01 = GetStoreItemWithID(inID);
        
        if(object01 != null)
        {
            if(object01.purchased)
            {
                return true;   
            }
            

            return false;            
        }
        
        Debug.Log("FigStore:  Unable to find STORE item with storeID " + inID);
        return false;
        
    }
    
        //-----------------------------------------------------------------------------
        // ShowPurchaseMenu
        //
        // hide the current menu and show the buy confirmation for an unpurchased item
        //-----------------------------------------------------------------------------
    public bool ShowPurchaseMenu(string inID, FigMenu CurrentMenu)
    {
        
        // currentMenu is stored before the owned check, so even for an owned item the later result
        // screens return to CurrentMenu. For an owned item this returns true without touching
        // menus. Otherwise it hides the current menu, fills the confirm screen with the item's ID,
        // name, description, price and sprite, shows it and returns false.
        FigStoreItem object01 = GetStoreItemWithID(inID);
        
        instance.currentMenu = CurrentMenu;
        
        if(object01.purchased){
            return true;   
        }
        Debug.Log("Show Buy Menu with ItemID: " + object01.storeID);
        instance.currentMenu.Hide();
        BuyConfirmScreen.SetStoreItem(object01.storeID, object01.name, object01.description, object01.price, object01.sprite);
        BuyConfirmScreen.Show();
        
        return false;
        
    }
    
        //-----------------------------------------------------------------------------
        // SetTotalCurrency
        //
        // sets the players total amount of VAL, used for determining if a purchase can 
        // go through
        //-----------------------------------------------------------------------------
    public void SetTotalCurrency(float inAmount)
    {   
        TotalCurrencyAmount = inAmount;
    }
    
        
        //-----------------------------------------------------------------------------
        // PurchaseStoreItemWithID
        //
        // start a purchase of a store item
        //-----------------------------------------------------------------------------
    public void PurchaseStoreItemWithID(string inID)
    { 
        // Check order matters: unknown IDs and owned items return before any price logic or menu
        // change.
        FigStoreItem object01 = GetStoreItemWithID(inID);
        
        if(object01 == null){
            Debug.Log("FigStore:  Failed to start purchase of item " + inID + ", no entry found in StoreManager");
            return;    
        }
                
        if(object01.purchased){
            Debug.Log("FigStore:  Attempted to purchase already owned item: " + inID);            
            return;
        }

        // The zeroed price stays on the item, so FigStoreProduct later hides the price label for
        // it.
        if(debugFreeStuff){
            object01.price = 0;
            ProductPurchased(object01.storeID, string.Empty, 1);
        }
        else if(object01.price <= TotalCurrencyAmount){
            ProductPurchased(object01.storeID, string.Empty, 1);
        }
        else
        {
            Debug.Log("FigSync:  Not Enough Funds to Purchase Item with ID: " + inID);
            // Relies on currentMenu having been set by ShowPurchaseMenu;
            // StayOnFailedPurchaseScreen reverses this swap after two seconds.
            instance.currentMenu.Hide();
            menuFailed.Show();
            StartCoroutine(StayOnFailedPurchaseScreen());
        }
    }
    
    //-----------------------------------------------------------------------------
    // TestWaitToPurchase
    //
    // wait a second, then complete the purchase
    //-----------------------------------------------------------------------------
    private IEnumerator TestWaitToPurchase(FigStoreItem inItem)
    {
        // Waits one second, then completes the purchase with the same empty receipt and quantity 1
        // as the immediate path.
        yield return new WaitForSeconds(1.0f);
        ProductPurchased(inItem.storeID, string.Empty, 1);
    }
    
    //-----------------------------------------------------------------------------
    // ProductPurchased
    //
    // marks the item as purchased, updates its menu and saves
    //-----------------------------------------------------------------------------        
    public void ProductPurchased(string productIdentifier, string receipt, int quantity)
    {
        Debug.Log("FigStore:  Successfully purchased Store item " + productIdentifier);
        FigStoreItem itemToUpdate = null;
        // The identifier must name an existing item, since purchased is set on the result
        // unchecked. It is set before Save so the saved flags include it.
        itemToUpdate = GetStoreItemWithID(productIdentifier);
        itemToUpdate.purchased = true;
        // menuPurchasing is shown only when the item has an update menu, which first receives the
        // item's name and price.
        if(itemToUpdate.updateMenu != null)
        {
            itemToUpdate.updateMenu.ProductPurchased(itemToUpdate.name, itemToUpdate.price);
            menuPurchasing.Show();
        }
        
        
        if(!debugNoSave)
        {
            Save();
        }
        
        // Input stays paused until StayOnSuccessfulPurchaseScreen clears the flag two seconds
        // later.
        FigInputManager.instance.pauseInput = true;
        StartCoroutine(StayOnSuccessfulPurchaseScreen());
    }
    
    //------------------------------------------------------------------------------
    // StayOnSuccessfulPurchaseScreen
    //
    // wait for 2 seconds before going back
    //------------------------------------------------------------------------------
    private IEnumerator StayOnSuccessfulPurchaseScreen()
    {
        // After two seconds, restores currentMenu, hides the success screen and releases the input
        // pause set by ProductPurchased.
        yield return new WaitForSeconds(2.0f);
        

        instance.currentMenu.Show();
        menuSuccessful.Hide();        
        FigInputManager.instance.pauseInput = false;



    }
    
    //------------------------------------------------------------------------------
    // StayOnFailedPurchaseScreen
    //
    // wait for 2 seconds before going back
    //------------------------------------------------------------------------------
    private IEnumerator StayOnFailedPurchaseScreen()
    {
        // Same two-second wait as the success path, but hides menuFailed instead.
        yield return new WaitForSeconds(2.0f);
        
        instance.currentMenu.Show();
        menuFailed.Hide();
        FigInputManager.instance.pauseInput = false;
  
    }
    
    public void Sync()
    {
        
        
    }
    
    
        //-----------------------------------------------------------------------------
        // SaveData
        //-----------------------------------------------------------------------------
    public override void SaveData()
    {
        // For each category, writes three parallel arrays in item order under the category name,
        // name + "_Purchased" and name + "_IsActive". For example, a category named Hats with two
        // items produces keys Hats, Hats_Purchased and Hats_IsActive, each of length 2.
        foreach(FigStoreCatergory itemType in storeCatergory){
            string[] storedata_ID = new string[itemType.StoreItems.Length];
            bool[] storedata_Purchased = new bool[itemType.StoreItems.Length];
            bool[] storedata_Active = new bool[itemType.StoreItems.Length];
            int counter = 0;
            foreach(FigStoreItem itemInType in itemType.StoreItems){
                storedata_ID[counter] = itemInType.storeID;
                storedata_Purchased[counter] = itemInType.purchased;
                storedata_Active[counter] = itemInType.isActive;
                counter++;
            }
            SaveStringArray(itemType.name, storedata_ID);
            SaveBoolArray(itemType.name + "_Purchased", storedata_Purchased);
            SaveBoolArray(itemType.name + "_IsActive", storedata_Active);
        } 
    }
    
        //-----------------------------------------------------------------------------
        // LoadData
        //-----------------------------------------------------------------------------
    public override void LoadData()
    {
        // Loads with null defaults, so a category that was never saved is skipped. Each stored ID
        // is looked up across all categories, and counter advances on a miss too, which keeps the
        // flag arrays aligned with the ID array. The flag arrays must be at least as long as the
        // ID array. Items absent from the saved data keep their current flags.
        foreach(FigStoreCatergory itemType in storeCatergory){
            string[] storedata_ID = LoadStringArray(itemType.name, null);
            bool[] storedata_Purchased = LoadBoolArray(itemType.name + "_Purchased", null);
            bool[] storedata_Active = LoadBoolArray(itemType.name + "_IsActive", null);
            int counter = 0;
            if(storedata_ID != null){
                foreach(string itemInType in storedata_ID){
                    FigStoreItem itemToUpdate = GetStoreItemWithID(itemInType);
                    if(itemToUpdate != null){
                        itemToUpdate.purchased = storedata_Purchased[counter];
                        itemToUpdate.isActive = storedata_Active[counter];
                    }
                    else
                    {
                        Debug.Log("FigStore:  Loaded item entry " + itemInType + " but could not find matching entry on StoreManager");
                    }
                    counter++;
                }
            }
        }
        
    }
    
}
