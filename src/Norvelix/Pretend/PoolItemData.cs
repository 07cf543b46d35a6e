/*
 * Holds one pooled PtdObject and snapshots its root transform's position, rotation and UI parent,
 * plus its logical Parent. InitPoolItem must run before Retain, since Retain writes that snapshot
 * back; Release and Retain toggle IsReleased.
 */
using UnityEngine;

namespace Norvelix.Pretend
{
    /// <summary>
    /// 放到物品池里的数据
    /// </summary>
    [System.Serializable]
    public class PoolItemData
    {
        public PtdObject m_item;
        public BaseSenderEv m_onReleaseEv;
        //打包物体属性
        private Vector2 m_originPos;
        private float m_originRotation;
        private PtdObject m_originParent;
        private Transform m_originTransformParent;

        public bool IsReleased { get; private set; }

        public PoolItemData()
        {

        }

        /// <summary>
        /// 初始化添加到物品池的物体状态数据
        /// </summary>
        public void InitPoolItem()
        {
            RectTransform root = m_item.RootTransform;
            m_originPos = root.Pos();
            m_originRotation = root.Rotation();
            m_originTransformParent = root.parent;   //放回拖拽站的父控件中

            m_originParent = m_item.Parent;  //存储originParent   因为父节点的固有属性不便于修改和获取 所以把这种属性独立出来做成可以自定义的属性
        }

        public void Release()
        {
            Debug.LogError("释放");
            // Release always activates the object, whatever showOnStart the last Retain used.
            m_item.gameObject.SetActive(true);
            IsReleased = true;
        }

        public void Retain(bool showOnStart)
        {
            Debug.LogError("拖拽");
            RectTransform root = m_item.RootTransform;
            root.SetParent(m_originTransformParent);//设置父控件
            root.SetPos(m_originPos);
            root.SetRotation(m_originRotation);
            // Scale is reset to one rather than restored, because InitPoolItem records no scale.
            root.SetScale(Vector2.one);

            // The logical parent is restored separately from the transform parent set above.
            m_item.SetParent(m_originParent);

            m_item.gameObject.SetActive(showOnStart);
            IsReleased = false;
        }
    }
}
