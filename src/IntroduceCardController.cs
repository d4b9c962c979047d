/*
 * Fills a card info panel: SetUp assigns the card and background sprites and points the name and
 * description Localize components at the given term keys.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class IntroduceCardController : MonoBehaviour
{
	public Image imageInfoCard;

	public Image imageInfoBgCard;

	public Localize nameInfoCard;

	public Localize descriptionInfoCard;

	public void SetUp(Sprite imageCard, string keyTermNameCard, string keyTermDescriptionCard, Sprite bg)
	{
		this.imageInfoCard.sprite = imageCard;
		this.imageInfoBgCard.sprite = bg;
		this.nameInfoCard.SetTerm(keyTermNameCard);
		this.descriptionInfoCard.SetTerm(keyTermDescriptionCard);
	}
}
