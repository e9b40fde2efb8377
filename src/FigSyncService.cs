/// <summary>
/// The game service that FigSync posts scores and achievements to; None is the platform's own
/// (Unity Social).
/// </summary>
public enum FigSyncService
{
	None,
	GooglePlay,
	Swarm
}
