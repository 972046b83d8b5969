// Stands in for Spine's Unity components (namespace Spine.Unity): SkeletonDataAsset,
// SkeletonAnimation, SkeletonGraphic and Modules.SkeletonGhost. A plain stand-in written for this
// project: the components draw nothing; each holds a Skeleton and an AnimationState built from
// its SkeletonDataAsset, and its Update (called by the player loop) moves the state on by
// Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>The skeleton's data: here, only its animations (names, lengths and events).</summary>
    public class SkeletonDataAsset : ScriptableObject
    {
        public List<Spine.Animation> Animations = new List<Spine.Animation>();
    }

    /// <summary>The skeleton and state that belong to one component, made when first asked for.</summary>
    internal sealed class SkeletonParts
    {
        internal object owner;
        internal Skeleton skeleton = new Skeleton();
        internal Spine.AnimationState state;
        internal SkeletonDataAsset data;

        // A clone made by Instantiate may carry its original's parts; it gets parts of its own.
        internal static SkeletonParts Of(ref SkeletonParts parts, object owner, SkeletonDataAsset data)
        {
            if (parts == null || !ReferenceEquals(parts.owner, owner))
            {
                parts = new SkeletonParts { owner = owner };
                parts.state = new Spine.AnimationState(data != null ? data.Animations : null);
                parts.data = data;
            }
            else if (parts.data == null && data != null)
            {
                // Asked for before its data was set: the same state takes the data's animations.
                parts.state.animations = data.Animations ?? new List<Spine.Animation>();
                parts.data = data;
            }
            return parts;
        }
    }

    /// <summary>What SkeletonAnimation and SkeletonGraphic share: the data asset, a skeleton and a state
    /// built from it, and the state advanced by Time.deltaTime each frame.</summary>
    public abstract class SkeletonComponent : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        [NonSerialized] SkeletonParts parts;

        SkeletonParts Parts => SkeletonParts.Of(ref parts, this, skeletonDataAsset);

        public Skeleton Skeleton => Parts.skeleton;
        public Spine.AnimationState AnimationState => Parts.state;

        /// <summary>Builds a new skeleton and state from skeletonDataAsset (always when overwrite).</summary>
        public void Initialize(bool overwrite)
        {
            if (overwrite) parts = null;
            _ = Parts;
        }

        public virtual void Update()
        {
            Parts.state.Update(Time.deltaTime);
        }
    }

    public class SkeletonAnimation : SkeletonComponent
    {
        public Skeleton skeleton => Skeleton;
        public Spine.AnimationState state => AnimationState;
    }

    public class SkeletonGraphic : SkeletonComponent
    {
        public SkeletonDataAsset SkeletonDataAsset { set => skeletonDataAsset = value; }
    }
}

namespace Spine.Unity.Modules
{
    /// <summary>The ghost trail behind a skeleton: only its enabled switch matters here.</summary>
    public class SkeletonGhost : MonoBehaviour
    {
    }
}
