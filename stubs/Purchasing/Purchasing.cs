// Stand-in for Unity IAP: initialises with the products it is given; every purchase is refused as
// not paid, unless a test's own call to UnityPurchasing.AllowNextPurchase lets the next one through.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public class ProductDefinition
	{
		public string id, storeSpecificId;
		public ProductType type;
	}

	public class Product
	{
		public ProductDefinition definition;
		public bool availableToPurchase = true;
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();
		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly ProductCollection products = new ProductCollection();
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id, type = type } });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		static bool allowNext;

		/// <summary>For tests only: lets the next purchase through as paid.</summary>
		public static void AllowNextPurchase() { allowNext = true; }

		/// <summary>
		/// OnInitialized runs at once, inside this call, whereas Unity IAP reports initialisation
		/// later, once the store answers; no product is checked against a store, so each added one
		/// stays available to purchase.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			listener.OnInitialized(new Store(listener, builder.products), new Store(listener, builder.products));
		}

		class Store : IStoreController, IExtensionProvider
		{
			readonly IStoreListener listener;
			public ProductCollection products { get; }
			public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

			public void InitiatePurchase(Product product)
			{
				if (allowNext)
				{
					allowNext = false;
					// The returned PurchaseProcessingResult is ignored: a Pending answer does not
					// keep the purchase open here as it does in Unity IAP.
					listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
					return;
				}
				Host.Say("purchase refused: " + product.definition.id + " (not paid)");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}

			public T GetExtension<T>() where T : IStoreExtension { return default(T); }
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	/// <summary>Only named by a using in Purchaser.</summary>
	static class ReceiptValidation { }
}
