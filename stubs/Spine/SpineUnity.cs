// Stand-in for spine-unity (namespaces Spine.Unity and Spine.Unity.Modules). SkeletonDataAsset is
// placeholder skeleton data the host builds: a list of animation names and lengths. SkeletonAnimation
// plays those animations by name on its AnimationState, advancing it in Update by Time.deltaTime times
// its timeScale, so Complete fires when an animation ends. SkeletonGhost only keeps its switch.
using System;
using System.Collections.Generic;
using System.Linq;
using Spine;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        [Serializable]
        public class AnimationEntry
        {
            public string name;
            public float duration;
        }

        /// <summary>The skeleton's animations in order: name and length in seconds.</summary>
        public List<AnimationEntry> animations = new List<AnimationEntry>();

        /// <summary>For the host: an asset listing these animations, e.g. Create(("Idle", 1f), ("Attack", 0.8f)).</summary>
        public static SkeletonDataAsset Create(params (string name, float duration)[] animations)
        {
            var asset = CreateInstance<SkeletonDataAsset>();
            foreach (var a in animations) asset.animations.Add(new AnimationEntry { name = a.name, duration = a.duration });
            return asset;
        }

        public SkeletonData GetSkeletonData(bool quiet)
        {
            return new SkeletonData(animations.Select(a => new Spine.Animation(a.name, a.duration)));
        }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        /// <summary>The animation track 0 starts with (and the last one set, which a clone starts with).</summary>
        [SerializeField] private string _animationName;
        /// <summary>Whether the next animation set by AnimationName loops.</summary>
        public bool loop;
        public float timeScale = 1f;

        private Spine.AnimationState _state;
        private Skeleton _skeleton;

        public Spine.AnimationState state { get { Initialize(); return _state; } }

        public Skeleton skeleton { get { Initialize(); return _skeleton; } }

        /// <summary>
        /// What track 0 plays. Setting the name that is still playing with the same loop leaves it
        /// running; another name starts from its beginning with the current loop flag; null or empty
        /// clears the track; a name the skeleton does not have throws ArgumentException.
        /// </summary>
        public string AnimationName
        {
            get
            {
                TrackEntry current = state.GetCurrent(0);
                return current == null ? null : current.Animation.Name;
            }
            set
            {
                TrackEntry current = state.GetCurrent(0);
                if (current != null && current.Animation.Name == value && current.Loop == loop && !current.IsComplete) return;
                if (string.IsNullOrEmpty(value)) _state.ClearTrack(0);
                else _state.SetAnimation(0, Find(value) ?? throw new ArgumentException("Animation not found: " + value), loop);
                _animationName = value;
            }
        }

        private Spine.Animation Find(string animationName)
        {
            return skeletonDataAsset == null ? null : skeletonDataAsset.GetSkeletonData(true).FindAnimation(animationName);
        }

        private void Initialize()
        {
            if (_state != null) return;
            _state = new Spine.AnimationState();
            _skeleton = new Skeleton();
            Spine.Animation start = string.IsNullOrEmpty(_animationName) ? null : Find(_animationName);
            if (start != null) _state.SetAnimation(0, start, loop);
        }

        private void Awake()
        {
            Initialize();
        }

        private void Update()
        {
            state.Update(Time.deltaTime * timeScale);
        }
    }

    public static class SkeletonExtensions
    {
        public static void SetColor(this Skeleton skeleton, Color color)
        {
            skeleton.R = color.r;
            skeleton.G = color.g;
            skeleton.B = color.b;
            skeleton.A = color.a;
        }
    }
}

namespace Spine.Unity.Modules
{
    /// <summary>Spine's ghost trail behind a moving skeleton: only the switch is kept, nothing is drawn.</summary>
    public class SkeletonGhost : MonoBehaviour
    {
        public bool ghostingEnabled;
    }
}
