/// <summary>
/// An ice spike from the worm: flies like spit, from the "IceSpikes" pool, tagged "WojiraIce".
/// </summary>
public class DORDANOR_Projectile_IceSpike : DORDANOR_Projectile_Spit
{
	public DORDANOR_Projectile_IceSpike()
	{
		poolName = "IceSpikes";
	}
}
