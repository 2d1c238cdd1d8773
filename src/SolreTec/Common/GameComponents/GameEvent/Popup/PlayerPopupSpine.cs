/*
 * Popup that plays a Spine open animation, loops idle, then plays close and deactivates itself,
 * with a sound at open and at close. Deactivating is what lets the controllers start the next
 * queued message. Disabling resets the skeleton so each show begins from the setup pose.
 */
using Spine.Unity;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using UnityEngine;

namespace SolreTec.Common.GameComponents.GameEvent.Popup
{
    public class PlayerPopupSpine : APlayerPopup
    {
        [SerializeField] private SkeletonGraphic anim;
        [SerializeField] private float timeAnim;

        [SerializeField] private string animOpen = "open";
        [SerializeField] private string animIdle = "idle";
        [SerializeField] private string animClose = "close";

        [SerializeField] private string soundStart = "final_bonus_in";
        [SerializeField] private string soundStop = "final_bonus_out";

        public PlayerPopupSpine()
        {
            AddDisable(ResetSpine);
        }

        public override void Show( string title, string value, int playerIndex )
        {
            base.Show(title, value, playerIndex);
            
            PlayAnim(animOpen, false, true); // <- Start animation

            if (!string.IsNullOrEmpty(soundStart))
                Model.EventManager.Invoke("OnSoundManagerPlay", soundStart);

            // timeAnim is open plus idle: with timeAnim 3 and a 0.5 second open, idle runs 2.5
            // seconds; a timeAnim shorter than the open skips idle.
            Path = CPath.Create().Wait(GetTime(animOpen))
                .Action(() => PlayAnim(animIdle, true)) // <- Open animation end. play IDLE
                .Wait(Mathf.Max(0, timeAnim - GetTime(animOpen))) // <- Wait Idle animation
                .Action(() =>
                {
                    PlayAnim(animClose); // <- Play close animation
                    if (!string.IsNullOrEmpty(soundStop)) Model.EventManager.Invoke("OnSoundManagerPlay", soundStop);
                })
                .Wait(GetTime(animClose)) // <- Wait close animation
                .Action(() => gameObject.SetActive(false));
        }

        private void PlayAnim( string animName, bool loop = false, bool clearTrack = false )
        {
            // Clearing track 0 first drops whatever was still playing there before open starts.
            if (clearTrack) anim.AnimationState.ClearTrack(0);
            anim.AnimationState.SetAnimation(0, animName, loop);
        }

        private void ResetSpine()
        {
            anim.AnimationState.ClearTracks();
            anim.Skeleton.SetToSetupPose();
            anim.AnimationState.Update(0);
            anim.AnimationState.Apply(anim.Skeleton);
            // Updating and applying with zero time, then LateUpdate, pushes the reset pose to the
            // graphic at once.
            anim.LateUpdate();
        }

        private float GetTime( string animName )
        {
            // Every animation name used must exist in the skeleton data, as the duration is read
            // without a check.
            return anim.Skeleton.Data.FindAnimation(animName).Duration;
        }
    }
}
