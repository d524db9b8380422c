// Engine stand-in for Unity IAP's codeless part (billing, a service): the product catalogue as the package reads it
// (Resources/IAPProductCatalog.json: per product its id and type), and of the
// codeless button only the part the app's views call: it names a product and raises onProductFetched once the store
// has the product. Buying stays with the app's own store listener.
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    static class ProductCatalog
    {
        // The catalogue's entry for a product id, or null.
        internal static JToken Find(string id) =>
            Resources.Load<TextAsset>("IAPProductCatalog") is TextAsset file ? JObject.Parse(file.text)["products"]?.FirstOrDefault(p => (string)p["id"] == id) : null;

        // No store lists the products here: the title is the product id, with no description or price.
        internal static ProductMetadata Metadata(string id) => new ProductMetadata { localizedTitle = id, localizedDescription = "", localizedPriceString = "" };
    }

    public class CodelessIAPButton : MonoBehaviour
    {
        public string productId;
        public UnityEvent<Product> onProductFetched = new UnityEvent<Product>();

        // The store fetches the catalogue's product and answers on the next frame.
        void Start()
        {
            var entry = ProductCatalog.Find(productId);
            if (entry != null) Store.Later(this, () => onProductFetched.Invoke(new Product(new ProductDefinition(productId, (ProductType)(int)entry["type"]))));
        }
    }
}
