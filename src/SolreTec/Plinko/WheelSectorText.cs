/*
 * Writes a string into a TextMeshPro label one character per line, each line smaller than the last
 * by a fixed step.
 */
using TMPro;
using UnityEngine;

namespace SolreTec.Plinko
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class WheelSectorText : MonoBehaviour
    {
        [SerializeField] private float _initialFontSize = 8f;
        [SerializeField] private float _stepSize = 1.5f;
        [SerializeField] private TextMeshProUGUI _textComponent;

        public void UpdateText(string value)
        {
            Protector(value);

            string result = "";
            for (int i = 0; i < value.Length; i++)
            {
                var letter = value[i];
                var fontSize = _initialFontSize - i * _stepSize;

                result += $"<size={fontSize}>{letter}</size>\n";
            }

            _textComponent.text = result;
        }

        /// <summary>
        /// Check initial params
        /// </summary>
        private void Protector(string value)
        {
            if(_textComponent == null)
                _textComponent = gameObject.GetComponent<TextMeshProUGUI>();

            // (Length - 1) × step + step equals Length × step and becomes the minimum start size,
            // so the last letter keeps at least one step: 6 letters at 1.5 start at 9 and end at
            // 1.5.
            var maxFontSize = (value.Length - 1) * _stepSize + _stepSize;
            _initialFontSize = maxFontSize > _initialFontSize ? maxFontSize : _initialFontSize;
        }
    }
}
