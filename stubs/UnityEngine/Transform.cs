// Stand-in for Unity's Transform and RectTransform (not Unity): parent, ordered children, local
// position / scale / rotation and the RectTransform layout values, with no layout math. Find and
// GetChild create a missing empty child, since the scenes and prefabs are not written here.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform m_parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Transform parent { get { return m_parent; } set { SetParent(value); } }
        public Transform root => m_parent == null ? this : m_parent.root;
        public int childCount => children.Count;

        public Quaternion localRotation
        {
            get { return new Quaternion { eulerAngles = eulerAngles }; }
            set { eulerAngles = value.eulerAngles; }
        }

        public Transform GetChild(int index)
        {
            while (children.Count <= index) NewChild("Child" + children.Count);
            return children[index];
        }

        public Transform Find(string n)
        {
            foreach (Transform child in children)
                if (child.name == n) return child;
            return NewChild(n);
        }

        Transform NewChild(string n)
        {
            GameObject go = new GameObject(n, gameObject.prefab);
            go.transform.AttachTo(this);
            return go.transform;
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            AttachTo(p);
            if (was != gameObject.activeInHierarchy) gameObject.ActivationChanged(!was);
        }

        internal void AttachTo(Transform p)
        {
            m_parent?.children.Remove(this);
            m_parent = p;
            p?.children.Add(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (m_parent == null) return;
            m_parent.children.Remove(this);
            m_parent.children.Insert(Mathf.Clamp(index, 0, m_parent.children.Count), this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        internal virtual void CopyFrom(Transform src)
        {
            localPosition = src.localPosition;
            localScale = src.localScale;
            eulerAngles = src.eulerAngles;
        }

        /// <summary>Path from the root, as the host prints the screen.</summary>
        public string path => m_parent == null ? name : m_parent.path + "/" + name;
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        /// <summary>The lower-left corner from the anchors: setting it keeps the other corner.</summary>
        public Vector2 offsetMin
        {
            get { return anchoredPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y); }
            set { SetCorners(value, offsetMax); }
        }

        /// <summary>The upper-right corner from the anchors: setting it keeps the other corner.</summary>
        public Vector2 offsetMax
        {
            get { return anchoredPosition + new Vector2(sizeDelta.x * (1 - pivot.x), sizeDelta.y * (1 - pivot.y)); }
            set { SetCorners(offsetMin, value); }
        }

        void SetCorners(Vector2 min, Vector2 max)
        {
            sizeDelta = max - min;
            anchoredPosition = min + new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y);
        }

        /// <summary>Kept as the local position's x and y: no anchors are laid out here.</summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            RectTransform r = (RectTransform)src;
            sizeDelta = r.sizeDelta; anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot;
        }
    }
}
