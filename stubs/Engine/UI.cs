// Stand-ins for Unity UI and TextMesh Pro (UnityEngine.UI.Graphic, MaskableGraphic, Image and
// TMPro.TMP_Text, TextMeshProUGUI): data holders that draw nothing. The texts and named sprites
// that active objects show are logged once they stop changing, so a run can be followed on the
// console.
using System.Collections.Generic;
using System.Linq;
using log4net;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    /// <summary>
    /// What a graphic shows on an active object, a text or a named sprite, is logged once it has
    /// held for a quarter of a second, and while it keeps changing at most every half second, so
    /// a count-up logs a few steps and where it ends.
    /// </summary>
    public abstract class Graphic : MonoBehaviour
    {
        private static readonly ILog Logger = LogManager.GetLogger("Shown");
        private static readonly Dictionary<Graphic, (string seen, float since)> Changed = new Dictionary<Graphic, (string, float)>();
        private readonly Material _material = new Material();
        private static float _clock;
        private string _logged;
        private float _loggedAt = float.MinValue;

        static Graphic() => EngineHost.FrameEnded += LogSettled;

        public RectTransform rectTransform => transform as RectTransform;
        public virtual Color color { get; set; } = Color.white;
        public virtual Material materialForRendering => _material;

        internal virtual string Shown => null;

        internal void MarkChanged() => Changed.TryAdd(this, (null, _clock));

        private void OnEnable() => MarkChanged();

        private static void LogSettled()
        {
            _clock += Time.deltaTime;
            foreach (var (g, (seen, since)) in Changed.ToArray())
            {
                var shown = g.Shown;
                var settled = seen == shown && _clock - since >= 0.25f;
                if (g.Destroyed || g.gameObject.Destroyed || settled) Changed.Remove(g);
                else if (seen != shown) Changed[g] = (shown, _clock);
                if (!settled && _clock - g._loggedAt < 0.5f || shown == null || shown == g._logged || !g.gameObject.activeInHierarchy) continue;
                g._logged = shown;
                g._loggedAt = _clock;
                Logger.Info($"{Path(g.transform)}: {shown}");
            }
        }

        private static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        private Sprite _sprite;

        public enum Type
        {
            Simple = 0,
            Tiled = 2,
        }

        public Type type { get; set; }
        public float fillAmount { get; set; } = 1;

        public Sprite sprite
        {
            get => _sprite;
            set
            {
                _sprite = value;
                MarkChanged();
            }
        }

        internal override string Shown => string.IsNullOrEmpty(_sprite?.name) ? null : _sprite.name;
    }
}

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        private string _text;

        public float fontSize { get; set; } = 36;
        public virtual Material fontMaterial { get; set; }

        public virtual string text
        {
            get => _text;
            set
            {
                _text = value;
                MarkChanged();
            }
        }

        internal override string Shown => string.IsNullOrEmpty(_text) ? null : _text;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
