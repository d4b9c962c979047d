// Stand-in for Simple IAP System's IAPManager, IAPObject and product settings (namespace SIS): no
// store is reached and no money is ever taken. A real-money product answers unpaid
// (purchaseFailedEvent with an error text). A product priced in a virtual currency succeeds
// (purchaseSucceededEvent) when DBManager holds enough of that currency, and fails when it does
// not; the game's IAPListener, on success, grants the goods and takes the price. Only a test's own
// call to CompletePaidPurchaseForTest can make a real-money purchase succeed.
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace SIS
{
    /// <summary>One product of the shop: real money when virtualCurrency is null.</summary>
    public class IAPObject
    {
        public string id;
        public ProductType type = ProductType.Consumable;
        public string virtualCurrency;
        public int virtualPrice;
    }

    /// <summary>SIS's product settings: the ids and prices IAPListener handles.</summary>
    public static class IAPSettings
    {
        public static readonly IAPObject[] Products =
        {
            new IAPObject { id = "gem_pack_1" },
            new IAPObject { id = "gem_pack_2" },
            new IAPObject { id = "gem_pack_3" },
            new IAPObject { id = "gem_pack_4" },
            new IAPObject { id = "gem_pack_5" },
            new IAPObject { id = "gem_pack_6" },
            new IAPObject { id = "monthly_pack" },
            new IAPObject { id = "monthly_pack_1" },
            new IAPObject { id = "monthly_pack_2" },
            new IAPObject { id = "rare_chest_1", virtualCurrency = "gems", virtualPrice = 210 },
            new IAPObject { id = "epic_chest_1", virtualCurrency = "gems", virtualPrice = 320 },
            new IAPObject { id = "legendary_chest_1", virtualCurrency = "gems", virtualPrice = 1600 },
            new IAPObject { id = "coin_pack_1", virtualCurrency = "gems", virtualPrice = 60 },
            new IAPObject { id = "coin_pack_2", virtualCurrency = "gems", virtualPrice = 500 },
            new IAPObject { id = "coin_pack_3", virtualCurrency = "gems", virtualPrice = 4500 },
        };
    }

    public class IAPManager : MonoBehaviour
    {
        public const string NotPaidError = "Purchase not completed: this build takes no payment.";
        /// <summary>The game's own term for "not enough gems".</summary>
        public const string NotEnoughFundsError = "TxtShopGemPurchaseFailDescription";

        public static IAPManager instance;
        public static bool isDebug;

        public static event Action<string> purchaseSucceededEvent;
        public static event Action<string> purchaseFailedEvent;

        static IAPManager()
        {
            EngineLoop.Resetting += () =>
            {
                instance = null;
                isDebug = false;
                purchaseSucceededEvent = null;
                purchaseFailedEvent = null;
            };
        }

        /// <summary>One IAPManager lives across scenes; a later one is destroyed.</summary>
        private void Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public static IAPObject GetIAPObject(string id)
        {
            return Array.Find(IAPSettings.Products, p => p.id == id);
        }

        public static void PurchaseProduct(string productId)
        {
            IAPObject product = GetIAPObject(productId);
            if (product == null)
                Fail("Unknown product: " + productId);
            else if (product.virtualCurrency == null)
                Fail(NotPaidError);
            else if (DBManager.GetFunds(product.virtualCurrency) < product.virtualPrice)
                Fail(NotEnoughFundsError);
            else
                purchaseSucceededEvent?.Invoke(productId);
        }

        /// <summary>
        /// For tests only: what the store answers once a real-money product has been paid. Nothing
        /// in the game or the host calls it.
        /// </summary>
        public static void CompletePaidPurchaseForTest(string productId)
        {
            IAPObject product = GetIAPObject(productId);
            if (product == null || product.virtualCurrency != null)
                throw new ArgumentException(productId + " is not a real-money product");
            purchaseSucceededEvent?.Invoke(productId);
        }

        private static void Fail(string error)
        {
            if (isDebug) Debug.Log("Purchase failed: " + error);
            purchaseFailedEvent?.Invoke(error);
        }
    }
}
