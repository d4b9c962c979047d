/*
 * Holds the icon, title, value and bonus text of one item property row.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class ItemPropertyController : MonoBehaviour
{
   public Image Icon;
   public TextMeshProUGUI Title;
   public TextMeshProUGUI Value;
   public TextMeshProUGUI BonusValue;
}
