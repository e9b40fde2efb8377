/*
 * A loading menu that, when shown, picks its background and label height from MogaInput's
 * controller state: state 1 uses the alternate background and moves the label down to y -80.
 */
using UnityEngine;

public class DORDANOR_Loading : FigMenu
{
	public GameObject blackBG;
	public GameObject mogaBG;

	public Transform loadingLabel;
	
	public override  void Show()
	{
		base.Show();
		
		if(MogaInput.GetControllerState() == 1)
		{

			mogaBG.SetActive(true);
			blackBG.SetActive(false);
			loadingLabel.localPosition = new Vector3(0, -80, -12);

		}
		else
		{
			mogaBG.SetActive(false);
			blackBG.SetActive(true);
			loadingLabel.localPosition = new Vector3(0, 0, -12);
		}
	}
	
	
}
