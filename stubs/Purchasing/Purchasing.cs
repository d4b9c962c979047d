// Stand-in for Unity IAP (UnityEngine.Purchasing): only the product kinds, which SIS's product list
// uses. No store is reached.
namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
}
