/*
 * Tutorial window made of a list of page objects. Showing, hiding and closing it all reset it to
 * the first page, and CloseTutorial also stores 1 under the "Tutorial" key in PlayerPrefs.
 */
using System.Collections.Generic;

using UnityEngine;


public class Tutorial : UIWindow 
{
	public GameController GameControllerRef;
	public List<GameObject> Pages;


	public void OpenTutorial()
	{
	}

	public override void Show ()
	{
		ShowFirstPage();
		gameObject.SetActive(true);
	}

	public override void Hide ()
	{
		ShowFirstPage();
		gameObject.SetActive(false);
	}

	public void CloseTutorial()
	{
		if ((PlayerPrefs.HasKey("Tutorial") && PlayerPrefs.GetInt("Tutorial") == 1) == false)
		{
			PlayerPrefs.SetInt("Tutorial", 1);
		}

		ShowFirstPage();
		Hide();
	}

	protected void ShowFirstPage()
	{
		// Activates only the first entry in Pages and deactivates all the others, and an empty
		// list does nothing.
		bool showFirst = true;
		foreach (GameObject page in Pages)
		{
			if(showFirst)
			{
				showFirst = false;
				page.SetActive(true);
			}
			else
			{
				page.SetActive(false);
			}
		}
	}
}
