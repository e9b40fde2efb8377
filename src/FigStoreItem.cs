/// <summary>
/// A product of the in-game store; its price is zeroed only when the store gives debugFreeStuff.
/// </summary>
[System.Serializable]
public class FigStoreItem {
	public string name;
	public string storeID;
	public string description;
	public float price;
	public bool purchased;
	public bool isActive;
	public FigSprite sprite;
	/// <summary>
	/// Told through ProductPurchased when this item is bought.
	/// </summary>
	public FigMenu updateMenu;
}
