using System.Collections.Generic;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using UnityEngine;

namespace org.ElvoMex.Tools.Carousel
{
    /// <summary>
    /// A ring of elements shown in 2*count+1 slots, -count to count, the centre at index count of
    /// items. The slots are instances of proto, made at start. Slot i shows element
    /// i + deltaIndex, wrapped over the element count. Next scrolls one slot on over scrollTime.
    /// </summary>
    public class Carousel : MonoBehaviourTool
    {
        public CarouselItem proto;
        public int count = 2;
        public float scaleFactor = 0.2f;
        public Vector2 positionFactor = new Vector2(1, 1);
        public Vector2 positionOffset = new Vector2(100, 0);
        public float scrollTime = 0.3f;
        public List<CarouselItem> items = new List<CarouselItem>();
        public int deltaIndex;

        public Carousel() => AddStart(Init);

        public virtual void Init()
        {
            if (items.Count == 0)
            {
                for (var i = 0; i < 2 * count + 1; i++)
                {
                    var item = Instantiate(proto, transform);
                    item.gameObject.SetActive(true);
                    items.Add(item);
                    InstantiateProtoInit(item);
                }
            }

            for (var i = -count; i <= count; i++) Show(i);
            Refresh();
        }

        protected virtual void InstantiateProtoInit(CarouselItem item)
        {
        }

        private void Show(int slot)
        {
            var item = items[slot + count];
            var elements = item.ElementCount;
            if (elements > 0) item.ElementIndex = ((slot + deltaIndex) % elements + elements) % elements;
        }

        /// <summary>
        /// Lays the items out with every slot moved by delta.
        /// </summary>
        public virtual void Refresh(float delta = 0)
        {
            for (var i = -count; i <= count; i++)
            {
                var item = items[i + count];
                item.transform.localPosition = new Vector3((i + delta) * positionOffset.x, (i + delta) * positionOffset.y, 0);
                item.SetElementFloatIndex(i + delta);
            }
        }

        /// <summary>
        /// Scrolls the item right of centre into the centre. The items keep their slots until the
        /// scroll ends; then the leftmost goes round to the right end with the next element.
        /// </summary>
        public virtual void Next()
        {
            if (Path != null && Path.IsPlaying) return;
            Path = CPath.Create().EasingCubicEaseOut(scrollTime, 0, -1, d => Refresh(d)).Action(() =>
            {
                var left = items[0];
                items.RemoveAt(0);
                items.Add(left);
                deltaIndex++;
                Show(count);
                Refresh();
            });
        }

        /// <summary>
        /// Clicks the centre item.
        /// </summary>
        public virtual void Click() => items[count].Click();
    }

    public abstract class CarouselItem : MonoBehaviour
    {
        public abstract int ElementIndex { get; set; }
        public abstract int ElementCount { get; }

        public RectTransform RectTransformThis => transform as RectTransform;

        /// <summary>
        /// f is the item's signed distance from the centre slot.
        /// </summary>
        public virtual void SetElementFloatIndex(float f)
        {
        }

        public virtual void Click()
        {
        }
    }
}
