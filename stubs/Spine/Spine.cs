// Stand-in for the Spine runtime (Spine and Spine.Unity): a SkeletonAnimation runs its tracks by
// timeScale and raises Start when a track starts, and Complete and End each time it passes its
// animation's duration (once, for a track that does not loop). The
// durations come from the SkeletonDataAsset that the host gives, else from one plain default.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string Name;
        public float Duration;
    }

    public class TrackEntry
    {
        public Animation Animation;
        public bool Loop;
        public float TrackTime;
        internal bool ended;

        public bool IsComplete { get { return TrackTime >= Animation.Duration; } }
    }

    public class SkeletonData
    {
        // The default duration of an animation that the data does not list.
        public const float DefaultDuration = 1;
        public readonly Dictionary<string, float> Durations = new Dictionary<string, float>();
        public readonly List<string> Bones = new List<string>();

        public Animation FindAnimation(string name)
        {
            // A name the data does not list gives a new Animation of DefaultDuration here, whereas
            // the Spine runtime's FindAnimation returns null.
            return new Animation { Name = name, Duration = Durations.TryGetValue(name, out float d) ? d : DefaultDuration };
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public event TrackEntryDelegate Start, Complete, End;
        readonly SkeletonData data;
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public AnimationState(SkeletonData data) { this.data = data; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { Animation = data.FindAnimation(animationName), Loop = loop };
            tracks[trackIndex] = entry;
            if (Start != null) Start(entry);
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return tracks.TryGetValue(trackIndex, out TrackEntry e) ? e : null;
        }

        /// <summary>
        /// Clearing a track raises no End here, unlike the Spine runtime.
        /// </summary>
        public void ClearTrack(int trackIndex) { tracks.Remove(trackIndex); }

        public void Update(float delta)
        {
            foreach (TrackEntry e in tracks.Values.ToList())
            {
                if (e.ended) continue;
                float before = e.TrackTime;
                e.TrackTime += delta;
                float d = Math.Max(e.Animation.Duration, 1E-06f);
                if (Math.Floor(e.TrackTime / d) <= Math.Floor(before / d)) continue;
                e.ended = !e.Loop;
                if (Complete != null) Complete(e);
                // End fires here each time Complete does, whereas in the Spine runtime End fires
                // when an entry is replaced or cleared, not when it completes.
                if (End != null) End(e);
            }
        }
    }

    public class Bone
    {
        public string Name;
        public float X, Y;
    }

    public class Skeleton
    {
        public bool FlipX;
        public float R = 1, G = 1, B = 1, A = 1;
        readonly Dictionary<string, Bone> bones;

        public Skeleton(SkeletonData data) { bones = data.Bones.ToDictionary(b => b, b => new Bone { Name = b }); }

        public Bone FindBone(string name) { return bones.TryGetValue(name, out Bone b) ? b : null; }

        public void SetToSetupPose()
        {
            // This only zeroes bone positions here, whereas the Spine runtime restores each bone's
            // setup values.
            foreach (Bone b in bones.Values) b.X = b.Y = 0;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : UnityEngine.Object
    {
        public SkeletonData data = new SkeletonData();
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public bool loop;
        public float timeScale = 1;
        public bool initialFlipX;
        public AnimationState state;
        public Skeleton skeleton;
        string animationName;

        void Awake()
        {
            Initialize();
        }

        void Initialize()
        {
            if (state != null) return;
            SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.data : new SkeletonData();
            state = new AnimationState(data);
            skeleton = new Skeleton(data);
        }

        public AnimationState AnimationState { get { Initialize(); return state; } }
        public Skeleton Skeleton { get { Initialize(); return skeleton; } }

        // Setting the name it already has does not restart it.
        public string AnimationName
        {
            get { return animationName; }
            set
            {
                if (value == animationName) return;
                animationName = value;
                if (string.IsNullOrEmpty(value)) AnimationState.ClearTrack(0);
                else AnimationState.SetAnimation(0, value, loop);
            }
        }

        void Update()
        {
            AnimationState.Update(Time.deltaTime * timeScale);
        }
    }

    public static class SkeletonExtensions
    {
        public static Color GetColor(this Skeleton s) { return new Color(s.R, s.G, s.B, s.A); }

        public static void SetColor(this Skeleton s, Color c)
        {
            s.R = c.r;
            s.G = c.g;
            s.B = c.b;
            s.A = c.a;
        }

        public static void SetPosition(this Bone bone, Vector3 position)
        {
            bone.X = position.x;
            bone.Y = position.y;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineBone : Attribute
    {
        public SpineBone(string startsWith = "", bool includeNone = true, string dataField = "") { }
    }
}
