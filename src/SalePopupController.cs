/*
 * Drives a sale popup's button. Enabling shows only the first popup and makes the button restart
 * "saleoffanim", and SetupChangePopup rewires it to another animation.
 */
using UnityEngine;
using UnityEngine.UI;
public class SalePopupController : MonoBehaviour
{
    public GameObject SalePopup1;
    public GameObject SalePopup2;
    public GameObject SalePopup3;
    public Button ButtonSaleoff;
    public DotweenController dotweenController;

    private const string NameAnimationSalePopup = "saleoffanim";
    private const string NameAnimationSalePopup1 = "saleoffanim1";
    private const string NameAnimationSalePopup2 = "saleoffanim2";
    private void OnEnable()
    {
        SalePopup1.SetActive(true);
        SalePopup2.SetActive(false);
        SalePopup3.SetActive(false);
        ButtonSaleoff.onClick.RemoveAllListeners();
        ButtonSaleoff.onClick.AddListener(() =>
        {
            dotweenController.RestartAnimation(NameAnimationSalePopup);
        });
    }

    /// <summary>
    /// Index 1 switches the button to "saleoffanim1" and index 2 to "saleoffanim2"; other values
    /// keep the current listener. Clearing the listeners first means a click plays only one
    /// animation.
    /// </summary>
    public void SetupChangePopup(int index)
    {
        switch (index)
        {
            case 1:
            {
                ButtonSaleoff.onClick.RemoveAllListeners();
                ButtonSaleoff.onClick.AddListener(() =>
                {
                    dotweenController.RestartAnimation(NameAnimationSalePopup1);
                });
                break;
            }

            case 2:
            {
                ButtonSaleoff.onClick.RemoveAllListeners();
                ButtonSaleoff.onClick.AddListener(() =>
                {
                    dotweenController.RestartAnimation(NameAnimationSalePopup2);
                });
                break;
            }
        }
    }
}
