using System.Collections.Generic;
using UnityEngine;

namespace FenneLia.Components
{
    /// <summary>
    /// Keeps every instance in m_List; the active and inactive lists follow Reuse and Release
    /// calls.
    /// </summary>
    public class ObjPool<T> where T : MonoBehaviour, IPoolable
    {
        protected List<T> m_List = new();
        protected List<T> m_ActiveList = new();
        protected List<T> m_InactiveList = new();

        public List<T> List => m_List;
        public List<T> ActiveList => m_ActiveList;
        public List<T> InactiveList => m_InactiveList;

        public int CountInactive => m_InactiveList.Count;
        public int CountActive => m_ActiveList.Count;

        private int m_Index = 0;

        protected int Index
        {
            get { return m_Index; }
            set { m_Index = Mathf.Clamp(value % m_List.Count, 0, m_List.Count); }
        }

        protected T lastObj;
        protected Transform lastParent;

        public void Init()
        {
            for (int i = 0; i < m_List.Count; i++)
            {
                Release(m_List[i]);
            }
        }

        /// <summary>
        /// The copy starts inactive under the given parent; lastObj records the source object that
        /// was passed in.
        /// </summary>
        public void Create(T obj, Transform parent)
        {
            lastObj = obj;
            m_List.Add(Object.Instantiate(obj, parent));
            m_List[m_List.Count - 1].gameObject.SetActive(false);
        }

        public void Clear()
        {
            for (int i = 0; i < m_List.Count; i++)
            {
                Release(m_List[i]);
            }
        }

        /// <summary>
        /// Takes the first element whose IsUsed is false, or gives null when every element is in
        /// use. A null parent keeps the current parent, and a zero position keeps the current
        /// anchored position.
        /// </summary>
        public T Reuse(Transform parent, Vector2 position, Quaternion rotation = new Quaternion())
        {
            T element = default;
            for (int i = 0; i < m_List.Count; i++)
            {
                element = m_List[i];
                if (element.IsUsed)
                    continue;

                // Assigning transform.parent directly keeps the element's world position.
                element.transform.parent = parent == null ? element.transform.parent : parent;
                // Requires a RectTransform on the pooled object; without one this line throws.
                element.GetComponent<RectTransform>().anchoredPosition =
                    position == Vector2.zero ? element.GetComponent<RectTransform>().anchoredPosition : position;
                element.transform.rotation = rotation.Equals(new Quaternion()) ? element.transform.rotation : rotation;
                element.Reused();
                m_ActiveList.Add(element);
                m_InactiveList.Remove(element);
                return element;
            }

            return default;
        }

        public T Reuse(Vector2 position, Quaternion rotation = new Quaternion())
        {
            return Reuse(null, position, rotation);
        }

        public T Reuse(Vector2 position)
        {
            return Reuse(null, position, new Quaternion());
        }

        public T Reuse()
        {
            return Reuse(null, new Vector2(), new Quaternion());
        }

        /// <summary>
        /// Moves the element from the active list to the inactive list, then calls its Released
        /// hook. An element already inactive is not listed twice.
        /// </summary>
        public void Release(T element)
        {
            if (!m_InactiveList.Contains(element)) m_InactiveList.Add(element);
            m_ActiveList.Remove(element);
            element.Released();
        }
    }
}
