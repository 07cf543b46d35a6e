/*
 * Links the purchasing service with a store view and with purchase listeners. StartSystem hands
 * the engine and this manager to the view, and InitStore starts purchasing with the products' ids.
 * The service's callbacks then either mark the store initialised and render the products, or, for
 * each purchase, tell the view and then send a PostPurchaseSuccessEv through Messenger.
 */
using System;
using System.Collections.Generic;
using Norvelix.Core;
using Norvelix.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Norvelix.Monetization
{
    public enum StoreType
    {
        Unity
    }

    [Serializable]
    public class StoreProductData
    {
        public string m_id;
    }

    [Serializable]
    public class LockedStoreData
    {
        public StoreProductData ProductData;
        public List<string> LockedScenes;
        public Sprite BgPopUp;
    }

    public class PostPurchaseSuccessEv
    {
        public string PurchaseId { get; private set; }

        public PostPurchaseSuccessEv(string purchaseId)
        {
            PurchaseId = purchaseId;
        }
    }

    public interface IStoreView
    {
        void InitStoreView(CavEngine engine, StoreManager manager);
        void OnPurchased(string prodId);
        void RenderStoreView(Product[] prods);
        void ShowStoreView(bool flag);
    }

    public class StoreManager : GameSystem, IStoreListener
    {
        public MonoBehaviour m_view;

        public Messenger Messenger { get; private set; } = new Messenger();

        public IStoreView View
        {
            // Throws InvalidCastException when m_view does not implement IStoreView; a null m_view
            // gives null.
            get { return (IStoreView)m_view; }
        }

        public bool HasInitialized { get; private set; }

        public override void StartSystem(CavEngine gameEngine)
        {
            base.StartSystem(gameEngine);
            View.InitStoreView(gameEngine, this);
        }

        public void InitStore(List<StoreProductData> products, StoreType type)
        {
            UnityPurchasing.Initialize(this, products.ConvertAll(x => x.m_id));
        }

        public void OnInitialized(Product[] products)
        {
            // Set before rendering, so the view already sees HasInitialized as true while it
            // renders.
            HasInitialized = true;
            View.RenderStoreView(products);
        }

        public void ProcessPurchase(Product product)
        {
            View.OnPurchased(product.id);
            Messenger.SendMessage(new PostPurchaseSuccessEv(product.id));
        }
    }
}
