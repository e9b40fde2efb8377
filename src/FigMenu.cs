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

		int row = highlightRow;
		int column = highlightColumn;
		if(FigInputManager.GetButtonDown("MenuUp")) row--;
		else if(FigInputManager.GetButtonDown("MenuDown")) row++;
		else if(FigInputManager.GetButtonDown("MenuLeft")) column--;
		else if(FigInputManager.GetButtonDown("MenuRight")) column++;
		else return;

		row = (row + highlightButtons.Length) % highlightButtons.Length;
		if(row != highlightRow) column = 0;
		FigButton[] across = highlightButtons[row].horizButtons;
		int width = across == null || across.Length == 0 ? 1 : across.Length;
		column = (column + width) % width;
		if(row == highlightRow && column == highlightColumn) return;

		highlightRow = row;
		highlightColumn = column;
		FigButton button = CurrentHighlight();
		SetHighlight(button);
		if(button != null) ButtonHighlight(button.gameID, button);
	}

	FigButton CurrentHighlight() {
		if(highlightButtons == null || highlightRow >= highlightButtons.Length) return null;
		FigMenuHighlight h = highlightButtons[highlightRow];
		if(h.horizButtons != null && highlightColumn < h.horizButtons.Length) return h.horizButtons[highlightColumn];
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
