// Stand-ins for Unity UI and TextMesh Pro (UnityEngine.UI.Graphic, MaskableGraphic, Image and
// TMPro.TMP_Text, TextMeshProUGUI): data holders that draw nothing. Text that an active object
// shows is logged once it stops changing, so a run can be followed on the console.
using System.Collections.Generic;
using System.Linq;
using log4net;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        private readonly Material _material = new Material();

        public RectTransform rectTransform => transform as RectTransform;
        public virtual Color color { get; set; } = Color.white;
        public virtual Material materialForRendering => _material;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Tiled = 2,
        }

        public Type type { get; set; }
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }
}

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        private static readonly ILog Logger = LogManager.GetLogger("Text");
        private static readonly Dictionary<TMP_Text, string> Changed = new Dictionary<TMP_Text, string>();
        private string _text;
        private string _shown;

        static TMP_Text() => EngineHost.FrameEnded += LogSettled;

        public float fontSize { get; set; } = 36;
        public virtual Material fontMaterial { get; set; }

        public virtual string text
        {
            get => _text;
            set
            {
                _text = value;
                Changed.TryAdd(this, null);
            }
        }

        private void OnEnable() => Changed.TryAdd(this, null);

        /// <summary>
        /// A text is logged when it held the same value over a whole frame, so a count-up shows
        /// only where it ends.
        /// </summary>
        private static void LogSettled()
        {
            foreach (var (t, seen) in Changed.ToArray())
            {
                if (t.Destroyed || t.gameObject.Destroyed) Changed.Remove(t);
                else if (seen != t._text) Changed[t] = t._text;
                else
                {
                    Changed.Remove(t);
                    if (t._text == t._shown || !t.gameObject.activeInHierarchy) continue;
                    t._shown = t._text;
                    Logger.Info($"{Path(t.transform)}: {t._text}");
                }
            }
        }

        private static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
