/*
 * Runs the shop screen. Tab buttons swap which item panel is visible, show the selected button's
 * first child and lift its label. OnEnable refreshes the coin and gem texts and clicks the gem
 * button. When a reset flag exists in PlayerPrefs, OnEnable also rebuilds card data, clears the
 * item lists and initialises ShopManager again. The CallPurchase overloads fill one of two confirm
 * dialogs, Purchase passes a product id to IAPManager, and SnapTo maps indexes 0 to 4 onto the tab
 * buttons.
 */
using DG.Tweening;
using SIS;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShopController : MonoBehaviour {
	/// <summary>
	/// Step 1 serves type 1 purchases; step 2 serves type 2 purchases and free claims.
	/// </summary>
	public ConfirmController ConfirmBuyStep1;
	public ConfirmController ConfirmBuyStep2;
	public GameObject contentCardInShop;
	public GameObject contentChestInShop;
	public GameObject contentCardGemInShop;
	public GameObject contentCardCoinInShop;
	public GameObject contentSaleInShop;

	//Button Shop
	public Button ButtonGemShop;
	public Button ButtonCoinShop;
	public Button ButtonCardShop;
	public Button ButtonChestShop;
	public Button ButtonSaleShop;
	public TextMeshProUGUI NameGemShop;
	public TextMeshProUGUI NameCoinShop;
	public TextMeshProUGUI NameCardShop;
	public TextMeshProUGUI NameChestShop;
	public TextMeshProUGUI NameSaleShop;

	public GameObject ItemCard;
	public GameObject ItemChest;
	public GameObject ItemCardGem;
	public GameObject ItemCardCoin;
	public GameObject ItemSaleShop;

	public TextMeshProUGUI CoinAmount;
	public TextMeshProUGUI GemAmount;

	/// <summary>
	/// Opens the confirm dialog that matches type 1 or 2; other values do nothing. A dialog that is
	/// already open is left alone, so a second call cannot overwrite the item it shows.
	/// </summary>
	public void CallPurchase(int type, string productId, string _price, string title, string description,
		ConfirmController.TypeCard typeCard, Sprite _sprite, int cardID, IAPItem root) {
		switch (type) {
			case 1:
				if (!ConfirmBuyStep1.gameObject.activeSelf) {
					// The dialog is activated and given its ProductId before Setup runs.
					ConfirmBuyStep1.gameObject.SetActive(true);
					ConfirmBuyStep1.ProductId = productId;
					ConfirmBuyStep1.Setup(type, typeCard, title, description, _sprite, cardID, root, _price);
				}

				break;
			case 2:
				if (!ConfirmBuyStep2.gameObject.activeSelf) {
					ConfirmBuyStep2.gameObject.SetActive(true);
					ConfirmBuyStep2.ProductId = productId;
					ConfirmBuyStep2.Setup(type, typeCard, title, description, _sprite, cardID, root, _price);
				}

				break;
		}
	}

	/// <summary>
	/// Only type 2 opens a dialog here. It passes the text Claim where the first overload passes a
	/// price.
	/// </summary>
	public void CallPurchase(int type, string title, string description, ConfirmController.TypeCard typeCard, Sprite _sprite, int cardId = 0, IAPItem root = null) {
		if (type == 2) {
			if (!ConfirmBuyStep2.gameObject.activeSelf) {
				ConfirmBuyStep2.gameObject.SetActive(true);
				// An empty ProductId replaces any id left on this dialog from an earlier purchase.
				ConfirmBuyStep2.ProductId = string.Empty;
				ConfirmBuyStep2.Setup(type, typeCard, title, description, _sprite, cardId, root, "Claim");
			}
		}
	}


	public void Purchase(string productID) {
		IAPManager.PurchaseProduct(productID);
	}

	/// <summary>
	/// Runs every time the shop is shown, so the coin and gem texts are refreshed from the funds
	/// here.
	/// </summary>
	private void OnEnable() {
		CoinAmount.text = DBManager.GetFunds(StaticDatagame.Coin) + string.Empty;
		GemAmount.text = DBManager.GetFunds(StaticDatagame.Gem) + string.Empty;

		// Invoking onClick runs the gem button's listeners as a real click would.
		ButtonGemShop.onClick.Invoke();

		if (PlayerPrefs.HasKey(StaticDatagame.HasResetCardInShop)) {
			// The flag is deleted before CheckInitAgain is read. When CheckInitAgain is true, the
			// rebuild is skipped and is not retried on the next OnEnable.
			PlayerPrefs.DeleteKey(StaticDatagame.HasResetCardInShop);
			if (!Gamemanager.Instance.CheckInitAgain) {
				Gamemanager.Instance.CardShopData.InitDataCardInShop(false);

				// These loops stop at index 1, keeping each list's first child. The sale list loop
				// below goes down to 0 and removes every child.
				for (int i = contentCardInShop.transform.childCount - 1; i >= 1; i--) {
					Destroy(contentCardInShop.transform.GetChild(i).gameObject);
				}

				for (int i = contentChestInShop.transform.childCount - 1; i >= 1; i--) {
					Destroy(contentChestInShop.transform.GetChild(i).gameObject);
				}

				for (int i = contentCardGemInShop.transform.childCount - 1; i >= 1; i--) {
					Destroy(contentCardGemInShop.transform.GetChild(i).gameObject);
				}

				for (int i = contentCardCoinInShop.transform.childCount - 1; i >= 1; i--) {
					Destroy(contentCardCoinInShop.transform.GetChild(i).gameObject);
				}

				for (int i = contentSaleInShop.transform.childCount - 1; i >= 0; i--) {
					Destroy(contentSaleInShop.transform.GetChild(i).gameObject);
				}

				ShopManager.GetInstance().Init();
			}
		}
	}

	/// <summary>
	/// Each tab method sets all five buttons, panels and labels, so one call fully replaces the
	/// previous selection, and a new tab must be added to every method. A margin of top -4 and
	/// bottom 4 raises the chosen label's text area by 4 units.
	/// </summary>
	public void TaskOnGem() {
		ButtonGemShop.transform.GetChild(0).gameObject.SetActive(true);
		ButtonCoinShop.transform.GetChild(0).gameObject.SetActive(false);
		ButtonCardShop.transform.GetChild(0).gameObject.SetActive(false);
		ButtonChestShop.transform.GetChild(0).gameObject.SetActive(false);
		ButtonSaleShop.transform.GetChild(0).gameObject.SetActive(false);

		ItemCard.SetActive(false);
		ItemChest.SetActive(false);
		ItemCardGem.SetActive(true);
		ItemCardCoin.SetActive(false);
		ItemSaleShop.SetActive(false);

		NameGemShop.margin = new Vector4(0, -4, 0, 4);
		NameCoinShop.margin = new Vector4(0, 0, 0, 0);
		NameCardShop.margin = new Vector4(0, 0, 0, 0);
		NameChestShop.margin = new Vector4(0, 0, 0, 0);
		NameSaleShop.margin = new Vector4(0, 0, 0, 0);
	}

	public void TaskOnCoin() {
		ButtonGemShop.transform.GetChild(0).gameObject.SetActive(false);
		ButtonCoinShop.transform.GetChild(0).gameObject.SetActive(true);
		ButtonCardShop.transform.GetChild(0).gameObject.SetActive(false);
		ButtonChestShop.transform.GetChild(0).gameObject.SetActive(false);
		ButtonSaleShop.transform.GetChild(0).gameObject.SetActive(false);

		ItemCard.SetActive(false);
		ItemChest.SetActive(false);
		ItemCardGem.SetActive(false);
		ItemCardCoin.SetActive(true);
		ItemSaleShop.SetActive(false);

		NameGemShop.margin = new Vector4(0, 0, 0, 0);
		NameCoinShop.margin = new Vector4(0, -4, 0, 4);
		NameCardShop.margin = new Vector4(0, 0, 0, 0);
		NameChestShop.margin = new Vector4(0, 0, 0, 0);
		NameSaleShop.margin = new Vector4(0, 0, 0, 0);
	}

	public void TaskOnCard() {
		ButtonGemShop.transform.GetChild(0).gameObject.SetActive(false);
		ButtonCoinShop.transform.GetChild(0).gameObject.SetActive(false);
		ButtonCardShop.transform.GetChild(0).gameObject.SetActive(true);
		ButtonChestShop.transform.GetChild(0).gameObject.SetActive(false);
		ButtonSaleShop.transform.GetChild(0).gameObject.SetActive(false);

		ItemCard.SetActive(true);
		ItemChest.SetActive(false);
		ItemCardGem.SetActive(false);
		ItemCardCoin.SetActive(false);
		ItemSaleShop.SetActive(false);

		NameGemShop.margin = new Vector4(0, 0, 0, 0);
		NameCoinShop.margin = new Vector4(0, 0, 0, 0);
		NameCardShop.margin = new Vector4(0, -4, 0, 4);
		NameChestShop.margin = new Vector4(0, 0, 0, 0);
		NameSaleShop.margin = new Vector4(0, 0, 0, 0);
	}

	public void TaskOnChest() {
		ButtonGemShop.transform.GetChild(0).gameObject.SetActive(false);
		ButtonCoinShop.transform.GetChild(0).gameObject.SetActive(false);
		ButtonCardShop.transform.GetChild(0).gameObject.SetActive(false);
		ButtonChestShop.transform.GetChild(0).gameObject.SetActive(true);
		ButtonSaleShop.transform.GetChild(0).gameObject.SetActive(false);

		ItemCard.SetActive(false);
		ItemChest.SetActive(true);
		ItemCardGem.SetActive(false);
		ItemCardCoin.SetActive(false);
		ItemSaleShop.SetActive(false);

		NameGemShop.margin = new Vector4(0, 0, 0, 0);
		NameCoinShop.margin = new Vector4(0, 0, 0, 0);
		NameCardShop.margin = new Vector4(0, 0, 0, 0);
		NameChestShop.margin = new Vector4(0, -4, 0, 4);
		NameSaleShop.margin = new Vector4(0, 0, 0, 0);
	}

	public void TaskOnSale() {
		ButtonGemShop.transform.GetChild(0).gameObject.SetActive(false);
		ButtonCoinShop.transform.GetChild(0).gameObject.SetActive(false);
		ButtonCardShop.transform.GetChild(0).gameObject.SetActive(false);
		ButtonChestShop.transform.GetChild(0).gameObject.SetActive(false);
		ButtonSaleShop.transform.GetChild(0).gameObject.SetActive(true);

		ItemCard.SetActive(false);
		ItemChest.SetActive(false);
		ItemCardGem.SetActive(false);
		ItemCardCoin.SetActive(false);
		ItemSaleShop.SetActive(true);

		NameGemShop.margin = new Vector4(0, 0, 0, 0);
		NameCoinShop.margin = new Vector4(0, 0, 0, 0);
		NameCardShop.margin = new Vector4(0, 0, 0, 0);
		NameChestShop.margin = new Vector4(0, 0, 0, 0);
		NameSaleShop.margin = new Vector4(0, -4, 0, 4);
	}

	/// <summary>
	/// Maps a page index to a tab button, from 0 for gem through 4 for sale, and clicks it in code;
	/// any other index does nothing.
	/// </summary>
	public void SnapTo(int index) {
		switch (index) {
			case 0:
				ButtonGemShop.onClick.Invoke();
				break;
			case 1:
				ButtonCoinShop.onClick.Invoke();
				break;
			case 2:
				ButtonCardShop.onClick.Invoke();
				break;
			case 3:
				ButtonChestShop.onClick.Invoke();
				break;
			case 4:
				ButtonSaleShop.onClick.Invoke();
				break;
			default:
				break;
		}
	}
}
