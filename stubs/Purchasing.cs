// Stand-in for Unity IAP. It answers unpaid: only a test's own call adds a product to Owned. When the store starts,
// the owned products come back as purchases, as Google Play restores them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public class Product(string id)
    {
        public string id = id;
    }

    public interface IStoreListener
    {
        void OnInitialized(Product[] products);
        void ProcessPurchase(Product product);
    }

    public static class UnityPurchasing
    {
        public static HashSet<string> Owned = new HashSet<string>();

        public static void Initialize(IStoreListener listener, List<string> productIds)
        {
            Debug.Log("IAP: store ready");
            Product[] products = productIds.Select(x => new Product(x)).ToArray();
            listener.OnInitialized(products);
            foreach (Product product in products.Where(x => Owned.Contains(x.id)))
            {
                listener.ProcessPurchase(product);
            }
        }
    }
}
