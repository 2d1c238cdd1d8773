using TMPro;
using UnityEngine;

namespace SolreTec.Frogger.Components
{
    /// <summary>
    /// A place the frog can stand on; its marker is where the frog stands.
    /// </summary>
    public class JumpPartSimple : MonoBehaviour
    {
        public RectTransform marker;
    }

    /// <summary>
    /// One lane of the road: it shows what a cash-out there pays, and whether the frog has
    /// crossed it or cashed out on it. A car on it makes it busy.
    /// </summary>
    public class RoadPart : JumpPartSimple
    {
        public TMP_Text ValueText;
        public GameObject WonMark;
        public GameObject CashoutMark;

        public bool Busy { get; set; }

        public void SetValue(ulong value) => ValueText.text = GameUtils.FormatValue(value);
        public void OnWin() => WonMark.SetActive(true);
        public void OnCashout() => CashoutMark.SetActive(true);

        public void Reset()
        {
            WonMark.SetActive(false);
            CashoutMark.SetActive(false);
        }
    }
}
