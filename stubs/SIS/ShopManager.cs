// Stand-in for Simple IAP System's ShopManager and IAPItem (namespace SIS): the shop items placed
// in the scene are found by product id, Init writes the price of each gem-priced item on its label
// and builds the cards on sale from the prefab cardItem, and ShowMessage opens the shop's message
// popup (errorWindow).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SIS
{
    public class IAPItem : MonoBehaviour
    {
        public string productId;
        public Text[] price;
        public bool purchased;

        public void Purchased(bool state)
        {
            purchased = state;
        }
    }

    public class ShopManager : MonoBehaviour
    {
        public static ShopManager instance;

        public static event Action<string> itemSelectedEvent;
        public static event Action<string> itemDeselectedEvent;

        public PopupImagniationController errorWindow;
        public Button Xbutton;
        public AudioClip clip;
        public float volume = 1f;
        /// <summary>A card on sale (with a CardButtonController and a Button) and the container it goes in.</summary>
        public IAPItem cardItem;
        public Transform cardContainer;

        static ShopManager()
        {
            EngineLoop.Resetting += () =>
            {
                instance = null;
                itemSelectedEvent = null;
                itemDeselectedEvent = null;
            };
        }

        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
            Init();
        }

        public static ShopManager GetInstance()
        {
            return instance;
        }

        /// <summary>Writes each virtual-currency item's price on its first price label.</summary>
        public void Init()
        {
            foreach (GameObject go in EngineLoop.AllObjects())
            {
                IAPItem item = go.GetComponent<IAPItem>();
                IAPObject product = item == null ? null : IAPManager.GetIAPObject(item.productId);
                if (product != null && product.virtualCurrency != null && item.price != null && item.price.Length > 0 && item.price[0] != null)
                    item.price[0].text = product.virtualPrice.ToString();
            }
            // The card offer (CardInShopController): one item a slot, its product id led by the
            // card's rarity ("rare_card_1"), its price in gems; a tap opens the shop's confirm.
            CardInShopController cards = Gamemanager.Instance.CardShopData;
            foreach (var slot in cards.DataSellCard.IdCostDictionary)
            {
                int id = slot.Value.idCard;
                IAPItem item = Instantiate(cardItem, cardContainer, false);
                item.name = item.productId = cards.ReverseConvert(slot.Value.kindCard) + "_card_" + slot.Key;
                item.price[0].text = slot.Value.currentCost.ToString();
                string title = Gamemanager.Instance.NameEnemydata[id].nameEnemy;
                Sprite icon = Gamemanager.Instance.IconEnemy[id - 1];
                var card = item.GetComponent<CardButtonController>();
                card.EnemyIcon.sprite = icon;
                bool owned = Gamemanager.Instance.UserData.EnemyUserData.ContainsKey(id);
                card.UpdateInfomationCardInShop(owned ? Gamemanager.Instance.UserData.EnemyUserData[id].EnemyCard : 0,
                    (int)Gamemanager.Instance.DatalevelEnemy[id][owned ? Mathf.Min(Gamemanager.Instance.Level[id - 1], Gamemanager.Instance.DatalevelEnemy[id].Count - 1) : 1].cardUpgrade);
                item.GetComponent<Button>().onClick.AddListener(() => GuiMenuController.Instance.Shop.CallPurchase(1, item.productId,
                    item.price[0].text, title, title, ConfirmController.TypeCard.CARD, icon, id, item));
            }
        }

        /// <summary>The shop item of that product in the open scenes (active or not), or null.</summary>
        public static IAPItem GetIAPItem(string id)
        {
            foreach (GameObject go in EngineLoop.AllObjects())
            {
                IAPItem item = go.GetComponent<IAPItem>();
                if (item != null && item.productId == id) return item;
            }
            return null;
        }

        public static void ShowMessage(string title, string message, PopupImagniationController.TypePopup type,
            bool reserved = false, bool isLocalized = false)
        {
            instance.errorWindow.ShowMessage(title, message, type, reserved, isLocalized);
        }

        public static void ShowMessage(string title, string message, PopupImagniationController.TypePopup type,
            UnityAction yesAction, UnityAction noAction, UnityAction closeAction, string btn1Str = "", string btn2Str = "",
            bool reserved = false, bool isLocalized = false)
        {
            instance.errorWindow.ShowMessage(title, message, type, yesAction, noAction, closeAction, btn1Str, btn2Str, reserved, isLocalized);
        }
    }
}
