/*
 * Styles a card view by rarity: SetUpView writes the given string into the label, parses it into a
 * card kind, and picks the gradient, background and localization term for that kind.
 */
using I2.Loc;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ConfigutionViewType : MonoBehaviour
{
    public TextMeshProUGUI KindCardText;
    public List <TMP_ColorGradient> ListGradients;
    public Image BackgroundViewCard;
    public List<Sprite> ListBackgrounds;

    public void SetUpView(string typeCard)
    {
        KindCardText.text = typeCard;

        // The lists are indexed in rarity order, Common 0 to Legendary 3, so each needs at least
        // four entries; a kind outside these four cases leaves only the raw text set.
        switch (UltiGenerics.ParseKind(typeCard))
        {
            case Gamemanager.KindCard.Common:
                KindCardText.colorGradientPreset = ListGradients[0];
                BackgroundViewCard.sprite = ListBackgrounds[0];
                // The term is a fixed key for each kind, not the string that was passed in.
                KindCardText.GetComponent<Localize>().SetTerm("Common");

                break;
            case Gamemanager.KindCard.Rare:
                KindCardText.colorGradientPreset = ListGradients[1];
                BackgroundViewCard.sprite = ListBackgrounds[1];
                KindCardText.GetComponent<Localize>().SetTerm("Rare");

                break;
            case Gamemanager.KindCard.Epic:
                KindCardText.colorGradientPreset = ListGradients[2];
                BackgroundViewCard.sprite = ListBackgrounds[2];
                KindCardText.GetComponent<Localize>().SetTerm("Epic");
                break;
            case Gamemanager.KindCard.Legendary:
                KindCardText.colorGradientPreset = ListGradients[3];
                BackgroundViewCard.sprite = ListBackgrounds[3];
                KindCardText.GetComponent<Localize>().SetTerm("Legendary");

                break;
        }
    }

}
