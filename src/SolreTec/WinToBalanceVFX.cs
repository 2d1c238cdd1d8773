/*
 * Flies coin particles from the win position to the balance position over 0.3 seconds with quad
 * ease-in. At the balance it switches to a burst and credits the win to ViewBalance. Play stops
 * any earlier flight and clears the old burst before starting again.
 */
using UnityEngine;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;

namespace SolreTec
{
    public class WinToBalanceVFX : Binder
    {
        public ParticleSystem Coins;
        public ParticleSystem Blow;
        [Space(5)]
        public Transform WinTr;
        public Transform BalanceTr;

        
        public void Play(ulong addedValue)
        {
            Path?.StopPath();
            Blow.Stop();
            Blow.Clear();
            
            transform.position = WinTr.position;
            // The start point is captured once, so each step interpolates from the launch point.
            Vector3 startPos = WinTr.position;
            Coins.Play();

            Path = EasingPath.EasingQuadEaseIn(CPath.Create(), 0.3f, 0, 1, t =>
                {
                    transform.position = Vector3.Lerp(startPos, BalanceTr.position, t);
                })
                .Action(() =>
                {
                    transform.position = BalanceTr.position;
                    Blow.Play();
                    Coins.Stop();
                    
                    // If adding the win would go past the actual balance, ViewBalance is resynced
                    // through SyncBalance instead. For example, 1000 plus 500 against a balance of
                    // 1400 raises SyncBalance.
                    if (Model.Get<ulong>("ViewBalance") + addedValue > Model.Get<ulong>("BalanceValue"))
                    {
                        Model.EventManager.Invoke("SyncBalance");
                    }
                    else
                    {
                        Model.Set("ViewBalance", Model.Get<ulong>("ViewBalance") + addedValue);
                    }
                });
        }
    }
}
