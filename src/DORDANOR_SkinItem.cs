/// <summary>
/// A look for the world; useSnow digs up snow instead of grass.
/// </summary>
[System.Serializable]
public class DORDANOR_SkinItem
{
	public string name;
	public bool useSnow;
}
