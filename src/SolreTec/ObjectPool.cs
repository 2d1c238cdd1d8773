using System.Collections.Generic;
using UnityEngine;

namespace SolreTec
{
    /// <summary>
    /// A pool of clones of Prefab under Parent (else under the pool). An item goes back to the
    /// pool by being deactivated; GetItem hands out an inactive one, active, or makes a new one.
    /// </summary>
    public class ObjectPool<T> : MonoBehaviour where T : Component
    {
        public T Prefab;
        public Transform Parent;
        private readonly List<T> _items = new List<T>();

        public T GetItem()
        {
            _items.RemoveAll(i => !i);
            var item = _items.Find(i => !i.gameObject.activeSelf);
            if (item == null)
            {
                item = Instantiate(Prefab, Parent ? Parent : transform);
                _items.Add(item);
            }

            item.gameObject.SetActive(true);
            return item;
        }

        /// <summary>
        /// Sends every item back to the pool.
        /// </summary>
        public void ResetPool()
        {
            foreach (var item in _items)
            {
                if (item) item.gameObject.SetActive(false);
            }
        }
    }
}
