/// <summary>
/// A store category (the spelling is the code's); its name prefixes the items' save keys.
/// </summary>
[System.Serializable]
public class FigStoreCatergory {
	public string name;
	public FigStoreItem[] StoreItems;
}
