using UnityEngine;

/// <summary>
/// A popup that shows a new high score or an unlocked achievement for showTime seconds.
/// </summary>
public class FigMenuNotification : FigMenu {
	public FigSpriteLabel titleLabel;
	public FigSpriteLabel textLabel;
	public float showTime = 3f;

	public void ShowNotification(NotificationType inType, string inText) {
		Show();
		titleLabel.text = inType == NotificationType.Highscore ? "New High Score!" : "Achievement Unlocked!";
		textLabel.text = inText;
		CancelInvoke();
		Invoke("Hide", showTime);
	}
}
