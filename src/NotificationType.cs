/// <summary>
/// What FigMenuNotification announces.
/// </summary>
public enum NotificationType
{
	Highscore,
	Achievement
}
