/*
 * Drives one store button. Start clones the price prefab under the button, places it, writes the
 * item's price into its Cost label and then sets the button's animation. ShowButtonState asks
 * FigSync (when isFigSync) or FigStore whether the product is unlocked, and FigStore whether it is
 * active. It then plays Active, Idle or Locked and hides the price once the product is unlocked.
 * After SetSpriteWithID sets dataSet, Update repeats that check every frame; since every path
 * reads FigStore.instance, the store must be enabled first.
 */
using UnityEngine;

public class FigStoreProduct : MonoBehaviour
{
    public string productID;
    public string type;
    public GameObject priceObject;
    private GameObject priceObj;
    public bool isUnlocked;
    public FigSprite sprite;
    public FigSprite iconSprite;
    public bool isInfoOnly;
    public bool isFigSync;
    public bool isActive;
    public bool dataSet;
    public float priceOffsetX;
    public float priceOffsetY;
    public Color color;
    public Color shadeColor;
    public Color highlightColor;
    

    // Use this for initialization
    void Start ()
    {
        if(priceObject != null)
        {
            FigStoreItem storeItem = FigStore.instance.GetStoreItemWithID(productID);
            priceObj = (GameObject)Instantiate(priceObject);
            priceObj.transform.parent = transform;
            // Three-digit prices shift the label left. With priceOffsetX 10, price 150 gives local
            // x 10 - 5 + 5 = 10, while price 50 gives 15. The shift is written into the field
            // itself.
            if (storeItem.price > 99)
            {
                priceOffsetX += -5;
            }
            // z is copied from the clone's world position, while x and y are local offsets.
            priceObj.transform.localPosition = new Vector3(priceOffsetX + 5, priceOffsetY, priceObj.transform.position.z);
            priceObj.transform.FindChild("Cost").GetComponent<FigSpriteLabel>().text = storeItem.price.ToString();

        }
        ShowButtonState();
	}
    
    private void UpdatePrice()
    {
        if (priceObj != null)
        {

            FigStoreItem storeItem = FigStore.instance.GetStoreItemWithID(productID);
            // A zero price, such as one set by FigStore's debugFreeStuff, hides the price object.
            if (storeItem.price == 0)
            {
                priceObj.SetActiveRecursively(false);
            }
            priceObj.transform.FindChild("Cost").GetComponent<FigSpriteLabel>().text = storeItem.price.ToString();
        }
    }
    
    
        //-----------------------------------------------------------------------------
        // SetSpriteWithID
        //
        // set the sprite in your store product
        //-----------------------------------------------------------------------------
    public void SetSpriteWithID(string inID, FigSprite inSprite, bool isIcon)
    {
        // Rebinds this button to inID, so later state checks use the new ID. The sprite is passed
        // to the FigStore item only when isFigSync is false, whether it was stored as the icon or
        // the main sprite.
        productID = inID;
        
        if(isIcon)
        {
            iconSprite = inSprite;
        }
        else
        {
            sprite = inSprite;
        }
        // Turns on the per-frame refresh in Update.
        dataSet = true;
        
        
        if(isFigSync)
        {
            
        }
        else{
            FigStore.instance.SetStoreItemSpriteWithID(productID, inSprite);
        }
         
    }
    
        //-----------------------------------------------------------------------------
        // ShowButtonState
        //
        // updates the idle state of the button to reflect its locked/unlocked state, 
        //
        //-----------------------------------------------------------------------------
    void ShowButtonState()
    {
        if(isFigSync)
        {
            isUnlocked = FigSync.instance.IsItemUnlockedWithID(productID);

        }
        else
        {
            isUnlocked = FigStore.instance.IsItemUnlockedWithID(productID);
        }
        
        // Active state comes from FigStore even for FigSync products, so productID must also exist
        // in FigStore.
        isActive = FigStore.instance.isStoreItemActiveWithID(productID);

        if(isUnlocked)
        {
            if (priceObj != null)
            {
                priceObj.SetActiveRecursively(false);
            }
            if (sprite != null)
            {
                if (isActive)
                {
                    sprite.SetAnimWithName("Active", false, 1);
                }
                else
                {
                    sprite.SetAnimWithName("Idle", false, 1);
                }
            }
        }
        else
        {
            UpdatePrice();
           if (sprite != null)
            {
                sprite.SetAnimWithName("Locked", false, 1);
            }
        }
        // Runs after the lock check, so an info-only button with a sprite ends on Active or Idle,
        // never Locked.
        if (isInfoOnly && sprite != null)
        {
            if (isActive)
            {
                sprite.SetAnimWithName("Active", false, 1);
            }
            else
            {
                sprite.SetAnimWithName("Idle", false, 1);
            }
        }
       
    }
    
    //----------------------------------------------------------------------
    // Custom callback funtion(s) called when this script becomes enabled.
    //----------------------------------------------------------------------    
    void OnEnable()
    {

    }
    
    //----------------------------------------------------------------------
    // Custom callback funtion(s) called when this script updates.
    //----------------------------------------------------------------------    
	void Update ()
    {
        if(dataSet)
        {
            ShowButtonState();
        }
	}
}
