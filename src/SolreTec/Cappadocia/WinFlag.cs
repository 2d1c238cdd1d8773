/*
 * Plays the win flag sequence. The text takes the current "WinAmount", and the object jumps to
 * FlagSource and eases to End over 0.4 s. Coins then play and the win sum is shown, the scale pops
 * from 1 to 1.2 and back, then shrinks to 0 over 0.5 s. After a two-second wait the object is
 * deactivated. Each call stops any earlier run first, so a replay starts from the beginning.
 */
using UnityEngine;
using TMPro;
using og = org.ElvoMex.Core;
using DG.Tweening;
using UniRx;
using System;
using SolreTec.MiniAppsCommon.Client;
using SolreTec.Common;
using SolreTec.Balloon;
using SolreTec.Common.Device;
using org.ElvoMex.Core.Path;

namespace SolreTec.Cappadocia
{
    public class WinFlag : og.Binder
    {
        public RectTransform FlagSource;
        public ParticleSystem Coins;
        public RectTransform End;
        public Transform ScaleObj;
        public TMP_Text WinText;


        public void Animate()
        {
            Path?.StopPath();


            WinText.text = GameUtils.FormatValue(Model.Get("WinAmount", 0ul));


            // Captured once, so the lerp runs from a fixed start even though transform.position
            // changes every frame.
            var t_start = FlagSource.position;
            transform.position = t_start;
            ScaleObj.localScale = Vector3.one;

            Path = CPath.Create().EasingCircEaseIn(0.4f, 0f, 1f, (t) =>
            {
                transform.position = Vector3.Lerp(t_start, End.position, t);
            }).Action(() =>
            {
                Coins.Play();
                Model.EventManager.Invoke("UI_ShowWinSum", Model.Get("WinAmount", 0ul), float.PositiveInfinity, 1f);
            })
            .EasingCircEaseIn(0.15f, 1, 1.2f, (s) =>
            {

                ScaleObj.localScale = new Vector3(s, s, s);

            }).EasingCircEaseOut(0.15f, 1.2f, 1, (s) =>
            {
                ScaleObj.localScale = new Vector3(s, s, s);
            })

                .EasingLinear(0.5f, 1f, 0, (s) =>
                {
                    ScaleObj.localScale = new Vector3(s, s, s);
                })
                .Wait(2).Action(() =>
            {
                gameObject.SetActive(false);
            });
        }
    }
}
