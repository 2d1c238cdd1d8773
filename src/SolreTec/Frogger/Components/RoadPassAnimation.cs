using org.ElvoMex.Core.Path;
using TMPro;
using UnityEngine;

namespace SolreTec.Frogger.Components
{
    /// <summary>
    /// A car, or the bonus moped, crossing one lane: the lane is busy while it rides, and the
    /// car goes back to its pool at the far side.
    /// </summary>
    public class RoadPassAnimation : MonoBehaviourPath
    {
        public float RideTime = 1;
        public float Width = 400;
        public TMP_Text ValueText;
        private RoadPart _part;

        public void Ride(RoadPart part, bool fail = false)
        {
            _part = part;
            part.Busy = true;
            var y = part.marker.position.y;
            Path = CPath.Create().EasingLinear(RideTime, -Width, Width, x => transform.position = new Vector3(x, y, 0))
                .Action(() => gameObject.SetActive(false));
        }

        public void BonusRide(RoadPart part, ulong value)
        {
            gameObject.SetActive(true);
            ValueText.text = GameUtils.FormatValue(value);
            Ride(part);
        }

        public void Reset()
        {
            Path?.StopPath();
            Free();
        }

        private void OnDisable() => Free();

        private void Free()
        {
            if (_part != null) _part.Busy = false;
            _part = null;
        }
    }

    /// <summary>
    /// The cars of the road.
    /// </summary>
    public class RoadObjsPool : ObjectPool<RoadPassAnimation>
    {
        public void InitPool() => ResetPool();
    }

    /// <summary>
    /// The view of the road, scrolled to a position from 0 (start) to 1 (far bank).
    /// </summary>
    public class GameplayScroll : MonoBehaviour
    {
        public RectTransform Content;
        public float Height = 1000;

        public float verticalNormalizedPosition
        {
            get => -Content.anchoredPosition.y / Height;
            set => Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, -value * Height);
        }
    }
}
