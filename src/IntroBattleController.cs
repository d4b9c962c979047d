/*
 * Shows the background and hides the root on first launch, saving a PlayerPrefs flag of 1; later
 * launches with a nonzero flag show the root instead.
 */
using UnityEngine;
using DG.Tweening;

public class IntroBattleController : MonoBehaviour
{
	public GameObject Root;

	public GameObject Background;

	private void Start()
	{
		if (!PlayerPrefs.HasKey("introTutorialss"))
		{
			PlayerPrefs.SetInt("introTutorialss", 1);
			Background.SetActive(true);
			Root.SetActive(false);
		}
		else if (PlayerPrefs.GetInt("introTutorialss") != 0)
		{
			Background.SetActive(false);
			Root.SetActive(true);
		}
	}
}
