/*
 * Reacts to in-app purchase outcomes and shop selection events by changing the player's gems and
 * coins, playing a shop sound, opening popups and refreshing the shop's balance labels. Init
 * subscribes the handlers to static events on IAPManager and ShopManager, so nothing here runs
 * until Init has been called. A successful purchase goes from the product id through a switch to
 * DBManager fund changes and either ShowMessage or a chest-opening popup. The handlers share state
 * only through singletons such as Gamemanager.Instance, GuiMenuController.Instance and
 * ShopManager.instance, and through PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
namespace SIS {
public class IAPListener : MonoBehaviour {

		static Dictionary <string, int> ads;
		/// <summary>
		/// Call this function to initialize the event listeners. It can be called before purchasing system initializes.
		/// </summary>
		public void Init () {
			// The events are reached through the type names, so they are static. Each call to Init
			// adds another subscription, and a handler added twice runs twice for each event. Call
			// it once per instance.
			IAPManager.purchaseSucceededEvent += HandleSuccessfulPurchase;
			IAPManager.purchaseFailedEvent += HandleFailedPurchase;
			ShopManager.itemSelectedEvent += HandleSelectedItem;
			ShopManager.itemDeselectedEvent += HandleDeselectedItem;
		}

		/// <summary>
		/// Called with the product id of a completed purchase. It marks owned items, applies that
		/// product's reward in the switch, and then always refreshes the user info and the coin and
		/// gem labels.
		/// </summary>
		public void HandleSuccessfulPurchase (string id) {
			//Get the IAP Object from the IAP master
			IAPObject iapObj = IAPManager.GetIAPObject (id);
			IAPItem iapItem = null;
			// The shop item is looked up only when a shop manager exists. Without one, iapItem
			// stays null and no item is marked as purchased.
			if(ShopManager.GetInstance () ) {
				iapItem = ShopManager.GetIAPItem (id);
			}
			// Only non-consumable products are flagged as purchased. Consumables stay buyable, and
			// the switch below credits them again on every purchase.
			if ( iapItem != null && iapObj != null && iapObj.type != UnityEngine.Purchasing.ProductType.Consumable) {
				iapItem.Purchased (true);
			}
			// An id that matches no case changes no funds, but it still reaches the label refresh
			// after the switch.
			switch (id) {
				case "gem_pack_1":
					// The amount shown in the popup is a separate, pre-formatted string. If you
					// change the credited amount, change the text passed to ShowMessage as well.
					DBManager.IncreaseFunds ("gems", 210);
					Gamemanager.Instance.PlayAudioBuyInShop (transform.position);
					ShowMessage ("TxtShopGemPurchaseSuccessTitle", "TxtShopGemDescription1", "210");
					break;
				case "gem_pack_2":
					DBManager.IncreaseFunds ("gems", 420);
					Gamemanager.Instance.PlayAudioBuyInShop (transform.position);
					ShowMessage ("TxtShopGemPurchaseSuccessTitle", "TxtShopGemDescription1", "420");
					break;
				case "gem_pack_3":
					DBManager.IncreaseFunds ("gems", 1025);
					Gamemanager.Instance.PlayAudioBuyInShop (transform.position);
					ShowMessage ("TxtShopGemPurchaseSuccessTitle", "TxtShopGemDescription1", "1,025");
					break;
				case "gem_pack_4":
					DBManager.IncreaseFunds ("gems", 2500);
					Gamemanager.Instance.PlayAudioBuyInShop (transform.position);
					ShowMessage ("TxtShopGemPurchaseSuccessTitle", "TxtShopGemDescription1", "2,500");
					break;
				case "gem_pack_5":
					DBManager.IncreaseFunds ("gems", 7800);
					Gamemanager.Instance.PlayAudioBuyInShop (transform.position);
					ShowMessage ("TxtShopGemPurchaseSuccessTitle", "TxtShopGemDescription1", "7,800");
					break;	
				case "gem_pack_6":
					DBManager.IncreaseFunds ("gems", 19500);
					Gamemanager.Instance.PlayAudioBuyInShop (transform.position);
					ShowMessage ("TxtShopGemPurchaseSuccessTitle", "TxtShopGemDescription1", "19,500");
					break;	
				case "monthly_pack":
					DBManager.IncreaseFunds ("coins", 0);
					// Picks the reward row from the highest map level reached, using integer
					// division. For example, level 10 gives 9/10+1 = 1, level 11 gives 10/10+1 =
					// 2, and a missing key (0) gives -1/10+1 = 1 because C# truncates toward zero.
					// DataCoinGemInChestShop must have an entry at that index.
					int index = (PlayerPrefs.GetInt(StaticDatagame.MaxLevelMap)-1)/10 + 1;
					CoinGemInChestShopData coingem = Gamemanager.Instance.DataCoinGemInChestShop[index];
					// This pack credits the legendary-chest gem value from the chosen row. The
					// other monthly packs read the rare and epic fields.
					DBManager.IncreaseFunds ("gems", coingem.LegendaryChestGem);
					Gamemanager.Instance.PlayAudioBuyInShop (transform.position);
					MyPopupController popupController = GuiMenuController.Instance.GetComponent<MyPopupController>();
					// The VALUE parameter is set before ShowMessage so the localized description
					// already holds the number when the popup opens.
					popupController.PopupImagniation.TypePopup1.Description.GetComponent<LocalizationParamsManager>()
					.SetParameterValue ("VALUE", "1200");
					// The three callbacks passed here are identical, so whichever one the popup
					// invokes, the same Magic chest is set up and opened, the X button listeners
					// are cleared and the popup is hidden.
					popupController.ShowMessage("TxtShopGemPurchaseSuccessTitle", "TxtShopGemDescription1",
					PopupImagniationController.TypePopup.OneButtonOkWithDescription,
					()=> {
						GuiMenuController.Instance.InitChestInShop(RewardChest.KindOfChest.Magic);
						GuiMenuController.Instance.ShopBuyChestObject.GetComponentInChildren<RewardChestInShop>(true).ChestImage.ActiveChest(4);
						GuiMenuController.Instance.TurnOffWhenOpenChest();
						ShopManager.instance.Xbutton.onClick.RemoveAllListeners();
						popupController.PopupImagniation.gameObject.SetActive(false);
					},
					() => {
						GuiMenuController.Instance.InitChestInShop(RewardChest.KindOfChest.Magic);
						GuiMenuController.Instance.ShopBuyChestObject.GetComponentInChildren<RewardChestInShop>(true).ChestImage.ActiveChest(4);
						GuiMenuController.Instance.TurnOffWhenOpenChest();
						ShopManager.instance.Xbutton.onClick.RemoveAllListeners();
						popupController.PopupImagniation.gameObject.SetActive(false);
					},
					() => {
						GuiMenuController.Instance.InitChestInShop(RewardChest.KindOfChest.Magic);
						GuiMenuController.Instance.ShopBuyChestObject.GetComponentInChildren<RewardChestInShop>(true).ChestImage.ActiveChest(4);
						GuiMenuController.Instance.TurnOffWhenOpenChest();
						ShopManager.instance.Xbutton.onClick.RemoveAllListeners();
						popupController.PopupImagniation.gameObject.SetActive(false);
					}
					,"BtnShopChestOpen", string.Empty,false ,true
					);
					break;
				case "monthly_pack_1":
					DBManager.IncreaseFunds ("coins", 0);
					// Same level-based row selection as monthly_pack. This one credits the
					// rare-chest gem value and opens a Silver chest with ActiveChest(2).
					int index1 = (PlayerPrefs.GetInt(StaticDatagame.MaxLevelMap)-1)/10 + 1;
					CoinGemInChestShopData coingem1 = Gamemanager.Instance.DataCoinGemInChestShop[index1];
					DBManager.IncreaseFunds ("gems", coingem1.RareChestGem);
					Gamemanager.Instance.PlayAudioBuyInShop (transform.position);
					MyPopupController popupController1 = GuiMenuController.Instance.GetComponent<MyPopupController>();
					popupController1.PopupImagniation.TypePopup1.Description.GetComponent<LocalizationParamsManager>()
					.SetParameterValue ("VALUE", "210");
					popupController1.ShowMessage("TxtShopGemPurchaseSuccessTitle", "TxtShopGemDescription1",
					PopupImagniationController.TypePopup.OneButtonOkWithDescription,
					()=> {
						GuiMenuController.Instance.InitChestInShop(RewardChest.KindOfChest.Silver);
						GuiMenuController.Instance.ShopBuyChestObject.GetComponentInChildren<RewardChestInShop>(true).ChestImage.ActiveChest(2);
						GuiMenuController.Instance.TurnOffWhenOpenChest();
						ShopManager.instance.Xbutton.onClick.RemoveAllListeners();
						popupController1.PopupImagniation.gameObject.SetActive(false);
					},
					() => {
						GuiMenuController.Instance.InitChestInShop(RewardChest.KindOfChest.Silver);
						GuiMenuController.Instance.ShopBuyChestObject.GetComponentInChildren<RewardChestInShop>(true).ChestImage.ActiveChest(2);
						GuiMenuController.Instance.TurnOffWhenOpenChest();
						ShopManager.instance.Xbutton.onClick.RemoveAllListeners();
						popupController1.PopupImagniation.gameObject.SetActive(false);
					},
					() => {
						GuiMenuController.Instance.InitChestInShop(RewardChest.KindOfChest.Silver);
						GuiMenuController.Instance.ShopBuyChestObject.GetComponentInChildren<RewardChestInShop>(true).ChestImage.ActiveChest(2);
						GuiMenuController.Instance.TurnOffWhenOpenChest();
						ShopManager.instance.Xbutton.onClick.RemoveAllListeners();
						popupController1.PopupImagniation.gameObject.SetActive(false);
					}
					,"BtnShopChestOpen", string.Empty,false ,true
					);
					break;
				case "monthly_pack_2":
					DBManager.IncreaseFunds ("coins", 0);
					// Same flow again, with the epic-chest gem value and a Gold chest with
					// ActiveChest(3).
					int index2 = (PlayerPrefs.GetInt(StaticDatagame.MaxLevelMap)-1)/10 + 1;
					CoinGemInChestShopData coingem2 = Gamemanager.Instance.DataCoinGemInChestShop[index2];
					DBManager.IncreaseFunds ("gems", coingem2.EpicChestGem);
					Gamemanager.Instance.PlayAudioBuyInShop (transform.position);
					MyPopupController popupController2 = GuiMenuController.Instance.GetComponent<MyPopupController>();
					popupController2.PopupImagniation.TypePopup1.Description.GetComponent<LocalizationParamsManager>()
					.SetParameterValue ("VALUE", "500");
					popupController2.ShowMessage("TxtShopGemPurchaseSuccessTitle", "TxtShopGemDescription1",
					PopupImagniationController.TypePopup.OneButtonOkWithDescription,
					()=> {
						GuiMenuController.Instance.InitChestInShop(RewardChest.KindOfChest.Gold);
						GuiMenuController.Instance.ShopBuyChestObject.GetComponentInChildren<RewardChestInShop>(true).ChestImage.ActiveChest(3);
						GuiMenuController.Instance.TurnOffWhenOpenChest();
						ShopManager.instance.Xbutton.onClick.RemoveAllListeners();
						popupController2.PopupImagniation.gameObject.SetActive(false);
					},
					() => {
						GuiMenuController.Instance.InitChestInShop(RewardChest.KindOfChest.Gold);
						GuiMenuController.Instance.ShopBuyChestObject.GetComponentInChildren<RewardChestInShop>(true).ChestImage.ActiveChest(3);
						GuiMenuController.Instance.TurnOffWhenOpenChest();
						ShopManager.instance.Xbutton.onClick.RemoveAllListeners();
						popupController2.PopupImagniation.gameObject.SetActive(false);
					},
					() => {
						GuiMenuController.Instance.InitChestInShop(RewardChest.KindOfChest.Gold);
						GuiMenuController.Instance.ShopBuyChestObject.GetComponentInChildren<RewardChestInShop>(true).ChestImage.ActiveChest(3);
						GuiMenuController.Instance.TurnOffWhenOpenChest();
						ShopManager.instance.Xbutton.onClick.RemoveAllListeners();
						popupController2.PopupImagniation.gameObject.SetActive(false);
					}
					,"BtnShopChestOpen", string.Empty,false ,true
					);
					break;
				case "rare_chest_1":
					// Chest purchases spend gems by passing a negative amount to IncreaseFunds.
					// This method does not compare the amount against the current balance.
					DBManager.IncreaseFunds ("gems", -210);
					GuiMenuController.Instance.InitChestInShop(RewardChest.KindOfChest.Silver);
					GuiMenuController.Instance.TurnOffWhenOpenChest();
					break;
				case "epic_chest_1":
					DBManager.IncreaseFunds ("gems", -320);
					GuiMenuController.Instance.InitChestInShop(RewardChest.KindOfChest.Gold);
					GuiMenuController.Instance.TurnOffWhenOpenChest();
					break;
				case "legendary_chest_1":
					DBManager.IncreaseFunds ("gems", -1600);
					GuiMenuController.Instance.InitChestInShop(RewardChest.KindOfChest.Magic);
					GuiMenuController.Instance.TurnOffWhenOpenChest();
					break;
				// Coin packs swap gems for coins. For example, coin_pack_1 adds 1000 coins and
				// removes 60 gems, then shows the coin description with "1,000".
				case "coin_pack_1":
					DBManager.IncreaseFunds ("coins", 1000);
					DBManager.IncreaseFunds ("gems", -60);
					Gamemanager.Instance.PlayAudioBuyInShop (transform.position);
					ShowMessage ("TxtShopGemPurchaseSuccessTitle", "TxtShopCoinPurchaseSuccessDescription1", "1,000");
					break;
				case "coin_pack_2":
					DBManager.IncreaseFunds ("coins", 10000);
					DBManager.IncreaseFunds ("gems", -500);
					Gamemanager.Instance.PlayAudioBuyInShop (transform.position);
					ShowMessage ("TxtShopGemPurchaseSuccessTitle", "TxtShopCoinPurchaseSuccessDescription1", "10,000");
					break;
				case "coin_pack_3":
					DBManager.IncreaseFunds ("coins", 100000);
					DBManager.IncreaseFunds ("gems", -4500);
					Gamemanager.Instance.PlayAudioBuyInShop (transform.position);
					ShowMessage ("TxtShopGemPurchaseSuccessTitle", "TxtShopCoinPurchaseSuccessDescription1", "100,000");
					break;
		}
		// Runs after every branch, so the displayed balances are read back from DBManager rather
		// than computed from the amounts above.
		GuiMenuController.Instance.InfomationUserController.SetData ();
		// Adding string.Empty turns the funds value into the label text.
		GuiMenuController.Instance.Shop.CoinAmount.text = DBManager.GetFunds (StaticDatagame.Coin) + string.Empty;
		GuiMenuController.Instance.Shop.GemAmount.text = DBManager.GetFunds (StaticDatagame.Gem) + string.Empty;
		}

		/// <summary>
		/// Fills the VALUE parameter of the shop's error window description and then shows a
		/// one-button localized popup. When no shop manager exists, nothing is shown.
		/// </summary>
		private void ShowMessage (string title, string message, string value) {
			
			if (ShopManager.GetInstance ()) {
				ShopManager.instance.errorWindow.TypePopup1.Description.GetComponent<LocalizationParamsManager>()
				.SetParameterValue ("VALUE", value);
				ShopManager.ShowMessage (title, message, PopupImagniationController.TypePopup.OneButtonOkWithDescription, isLocalized:true);
			}
				
		}

		/// <summary>
		/// The error text is passed as the popup message with isLocalized set, next to the fixed
		/// failure title. Nothing is shown if no shop manager exists.
		/// </summary>
		void HandleFailedPurchase (string error) {
			if (ShopManager.GetInstance ()) {
				Debug.Log("2 : "+ error);
				ShopManager.ShowMessage ("TxtShopGemPurchaseFailTitle", error, PopupImagniationController.TypePopup.OneButtonOkWithDescription,isLocalized:true);
				
			}
		}

		/// <summary>
		/// Selection and deselection have no effect on game state. They only log the id while
		/// IAPManager.isDebug is set.
		/// </summary>
		void HandleSelectedItem (string id) {
			if (IAPManager.isDebug) {
				Debug.Log ("Selected: " + id);
			}
		}

		void HandleDeselectedItem (string id) {
			if (IAPManager.isDebug) {
				Debug.Log ("Deselected: " + id);
			}
		}
}
}
