/// <summary>
/// Where a sprite sits around its pivot. The tables in FigSprite are indexed by this value, so the
/// nine values run from 0 in row order: top, then center, then bottom, each left to right.
/// </summary>
public enum FigSpriteAnchor
{
	TOPLEFT,
	TOPCENTER,
	TOPRIGHT,
	CENTERLEFT,
	CENTERCENTER,
	CENTERRIGHT,
	BOTTOMLEFT,
	BOTTOMCENTER,
	BOTTOMRIGHT
}
