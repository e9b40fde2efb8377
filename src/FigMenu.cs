using UnityEngine;

/// <summary>
/// A screen of buttons. Show and Hide switch its object on and off. A released button whose id is
/// Menu_Name opens the menu object called Name (next to this one or above it) and hides this one,
/// which becomes that menu's callingMenu; Menu_CallingMenu goes back to it. Other ids go to
/// MenuButtonRelease. MenuUp/Down/Left/Right walk highlightButtons, calling ButtonHighlight on each
/// move, and Fire1 accepts the highlighted button.
/// </summary>
public class FigMenu : FigInputResponder {
	public FigMenu callingMenu;
	public FigMenuHighlight[] highlightButtons;

	int highlightRow;
	int highlightColumn;

	public virtual void Show() {
		gameObject.SetActive(true);
		highlightRow = 0;
		highlightColumn = 0;
		SetHighlight(CurrentHighlight());
	}

	public virtual void Hide() {
		SetHighlight(null);
		gameObject.SetActive(false);
	}

	public virtual void Update() {
		if(FigInputManager.instance == null || highlightButtons == null || highlightButtons.Length == 0) return;

		int rowStep = 0;
		int columnStep = 0;
		if(FigInputManager.GetButtonDown("MenuUp")) rowStep = -1;
		else if(FigInputManager.GetButtonDown("MenuDown")) rowStep = 1;
		else if(FigInputManager.GetButtonDown("MenuLeft")) columnStep = -1;
		else if(FigInputManager.GetButtonDown("MenuRight")) columnStep = 1;
		else return;

		// A move passes over buttons that are not active, until it comes round to where it started.
		int row = highlightRow;
		int column = highlightColumn;
		FigButton button;
		do {
			row = (row + rowStep + highlightButtons.Length) % highlightButtons.Length;
			if(rowStep != 0) column = row == highlightRow ? highlightColumn : 0;
			FigButton[] across = highlightButtons[row].horizButtons;
			int width = across == null || across.Length == 0 ? 1 : across.Length;
			column = (column + columnStep + width) % width;
			button = ButtonAt(row, column);
		} while((button == null || !button.gameObject.active) && (row != highlightRow || column != highlightColumn));
		if(row == highlightRow && column == highlightColumn) return;

		highlightRow = row;
		highlightColumn = column;
		SetHighlight(button);
		if(button != null) ButtonHighlight(button.gameID, button);
	}

	FigButton CurrentHighlight() {
		return ButtonAt(highlightRow, highlightColumn);
	}

	FigButton ButtonAt(int inRow, int inColumn) {
		if(highlightButtons == null || inRow >= highlightButtons.Length) return null;
		FigMenuHighlight h = highlightButtons[inRow];
		if(h.horizButtons != null && inColumn < h.horizButtons.Length) return h.horizButtons[inColumn];
		return h.button;
	}

	void SetHighlight(FigButton inButton) {
		if(highlightButtons == null) return;
		foreach(FigMenuHighlight h in highlightButtons) {
			if(h.button != null) h.button.highlighted = false;
			if(h.horizButtons != null) foreach(FigButton b in h.horizButtons) if(b != null) b.highlighted = false;
		}
		if(inButton != null) inButton.highlighted = true;
	}

	public override void ButtonRelease(string inID, FigButton inButton) {
		if(inID.StartsWith("Menu_")) {
			string menuName = inID.Substring("Menu_".Length);
			FigMenu next = menuName == "CallingMenu" ? callingMenu : FindMenu(menuName);
			if(next == null) {
				Debug.LogError("FigMenu: no menu named " + menuName);
				return;
			}
			if(menuName != "CallingMenu") next.callingMenu = this;
			Hide();
			next.Show();
			return;
		}
		MenuButtonRelease(inID, inButton);
	}

	/// <summary>
	/// Menus are looked up by object name among the children of this menu's parents, so hidden
	/// menus are found too.
	/// </summary>
	FigMenu FindMenu(string inName) {
		for(Transform t = transform.parent; t != null; t = t.parent) {
			Transform found = t.FindChild(inName);
			if(found != null && found.GetComponent<FigMenu>() != null) return found.GetComponent<FigMenu>();
		}
		return null;
	}

	public virtual void MenuButtonRelease(string inID, FigButton inButton) {
	}

	public virtual void ProductPurchased(string inName, float inPrice) {
	}

	public virtual void SetStoreItem(string inStoreID, string inName, string inDescription, float inPrice, FigSprite inSprite) {
	}
}
