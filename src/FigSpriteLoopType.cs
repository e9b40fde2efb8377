/// <summary>
/// How a sprite animation goes on after its last frame.
/// </summary>
public enum FigSpriteLoopType
{
	Loop,
	PingPong,
	OneShot
}
