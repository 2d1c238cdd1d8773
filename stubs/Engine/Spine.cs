// Stand-in for the Spine runtime and its Unity graphic (Spine.Animation, AnimationState,
// Skeleton, SkeletonData, Spine.Unity.SkeletonGraphic): animations are names with durations that
// the scene adds, and tracks keep which one plays.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Spine
{
    [Serializable]
    public class Animation
    {
        public string name;
        public float duration;

        public Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }

        public float Duration => duration;
    }

    [Serializable]
    public class SkeletonData
    {
        public List<Animation> animations = new List<Animation>();

        /// <summary>
        /// Null when the skeleton has no animation of that name.
        /// </summary>
        public Animation FindAnimation(string animationName) => animations.Find(a => a.name == animationName);
    }

    [Serializable]
    public class Skeleton
    {
        public SkeletonData data = new SkeletonData();

        public SkeletonData Data => data;

        /// <summary>
        /// Does nothing in this stub, while Spine resets every bone and slot of the skeleton to its
        /// setup pose.
        /// </summary>
        public void SetToSetupPose()
        {
        }
    }

    public class TrackEntry
    {
        public Animation Animation;
        public bool Loop;
        public float TrackTime;
    }

    public class AnimationState
    {
        private readonly Dictionary<int, TrackEntry> _tracks = new Dictionary<int, TrackEntry>();
        private readonly Func<SkeletonData> _data;

        internal AnimationState(Func<SkeletonData> data) => _data = data;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var animation = _data().FindAnimation(animationName) ?? throw new ArgumentException($"Animation not found: {animationName}");
            return _tracks[trackIndex] = new TrackEntry { Animation = animation, Loop = loop };
        }

        public void ClearTrack(int trackIndex) => _tracks.Remove(trackIndex);
        public void ClearTracks() => _tracks.Clear();

        public void Update(float delta)
        {
            // Only adds delta to each track's time, with no delay, time scale, mixing or events as
            // in Spine's AnimationState.
            foreach (var track in _tracks.Values) track.TrackTime += delta;
        }

        /// <summary>
        /// Ignores the skeleton and poses nothing, returning only whether any track holds an
        /// animation, while Spine applies the tracks' animations to the skeleton.
        /// </summary>
        public bool Apply(Skeleton skeleton) => _tracks.Count > 0;
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        public Skeleton skeleton = new Skeleton();
        private AnimationState _state;

        public Skeleton Skeleton => skeleton;
        public AnimationState AnimationState => _state ??= new AnimationState(() => skeleton.Data);

        public virtual void LateUpdate() => AnimationState.Update(UnityEngine.Time.deltaTime);
    }
}
