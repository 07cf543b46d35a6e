/*
 * Store popup for locked scenes. The store manager hands it to NordetorPtdSystem, which calls Show
 * with a locked entry. Only the background comes from that entry; the texts are fixed. Its
 * Purchase button asks the Android activity to play a reward video instead of buying through the
 * store manager.
 */
using Norvelix.Core;
using Norvelix.Locale;
using Norvelix.Monetization;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

namespace Dravatia.Pretend
{
    public class NordetorPtdStoreView : MonoBehaviour, IStoreView
    {
        public Image m_bg;
        public Text m_title;
        public Text m_desc;
        public Text m_price;

        StoreManager m_manager;

        string m_productId;

        List<Product> m_products = new List<Product>();

        public void InitStoreView(CavEngine engine, StoreManager manager)
        {
            m_manager = manager;
            
            // Starts hidden, so the popup appears only when Show is called.
            ShowStoreView(false);
        }

        public void OnPurchased(string prodId)
        {
            ShowStoreView(false);
        }

        public void RenderStoreView(Product[] prods)
        {
            // Copies the array into a new list, so later changes to prods do not reach m_products.
            m_products = new List<Product>(prods);
        }
        
        public void ShowStoreView(bool flag)
        {
            gameObject.SetActive(flag);
        }

        public void Show(LockedStoreData storeData)
        {
            // The title, body and button texts are fixed Chinese prompts offering to unlock by
            // watching a video.
            m_title.text = "提示";
            m_desc.text = "您确定通过观看一段视频来解锁它吗？";
            m_price.text = "好的";
            m_bg.sprite = storeData.BgPopUp;

            ShowStoreView(true);
        }

        public void Purchase()
        {
            // Uses JNI to reach the current Android activity and call its showRewardVideoAd
            // method, so this works only in an Android player.
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            //用户可看完视频后获取奖励
            currentActivity.Call("showRewardVideoAd");
        }
    }
}
