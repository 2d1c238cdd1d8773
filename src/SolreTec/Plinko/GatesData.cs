/*
 * Publishes the inspector-set StartData array to the model under GatesDataArray when Start runs,
 * after the base Binder start.
 */
using org.ElvoMex.Core;
using UnityEngine;

namespace SolreTec.Plinko
{
    public class GatesData : Binder
    {
        [System.Serializable]
        public struct Data
        {
            public Sprite GateSprite;
            public Sprite LabelSprite;
            public Material LabelMaterial;
            [Space(5f)] public Sprite WinEffect1;
            public Sprite WinEffect2;
        }

        public Data[] StartData;

        protected override void Start()
        {
            base.Start();

            Model.Set("GatesDataArray", StartData);
        }
    }
}
