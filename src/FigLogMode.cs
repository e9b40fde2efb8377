/// <summary>
/// What FigKeyLogger does with the input: nothing, record it, or play a recording back.
/// </summary>
public enum FigLogMode
{
	NONE,
	RECORD,
	PLAYBACK
}
