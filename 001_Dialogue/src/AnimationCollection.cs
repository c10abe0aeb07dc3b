/*
 * Serializable animation setup data. AnimationCollection pairs a set of clips with the playback
 * settings to use for them, and FacialAnimation holds five preset collections for the head, eyes,
 * eyelids, face and mouth layers. AnimationContainer keeps weighted animation names and draws one
 * at random, with AnimationValuePair holding each name and its weight. The nested comparers all
 * sort null or empty names after named entries and compare the rest case-insensitively.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#region Animation objects
[System.Serializable]
public class AnimationCollection {
    public AnimationClip[] animations = new AnimationClip[0];
    public WrapMode wrapMode = WrapMode.ClampForever;
    public float speed = 1;
    public float normalizedTime = 0;
    public Layer layer;
    public AnimationBlendMode blendMode;
    public string[] mixingTransforms;

    /// <summary>
    /// The constructor leaves animations at its empty-array initializer. The mixingTransforms array
    /// is stored as passed, and calling it with no names gives an empty array.
    /// </summary>
    public AnimationCollection(WrapMode wrapMode, float speed, float normalizedTime, Layer layer, AnimationBlendMode blendMode, params string[] mixingTransforms) {
        this.wrapMode = wrapMode;
        this.speed = speed;
        this.normalizedTime = normalizedTime;
        this.layer = layer;
        this.blendMode = blendMode;
        this.mixingTransforms = mixingTransforms;
    }

    /// <summary>
    /// Array.Clone makes a shallow copy, so the copy's clip slots can be changed without touching
    /// this collection. The mixingTransforms array reference goes through the constructor
    /// unchanged, so both collections hold the same array.
    /// </summary>
    public AnimationCollection Clone() {
        return new AnimationCollection(wrapMode, speed, normalizedTime, layer, blendMode, mixingTransforms) {
            animations = animations.Clone() as AnimationClip[]
        };
    }
}

[System.Serializable]
public class FacialAnimation {
    /// <summary>
    /// The head preset differs from the other four. It uses Blend with speed 0 and time 1, while
    /// the others are Additive at speed 1 from time 0. Eyes and eyelids wrap Once, and the rest
    /// ClampForever.
    /// </summary>
    public AnimationCollection headAnimations = new AnimationCollection(WrapMode.ClampForever, 0, 1, Layer.HEAD,
                                                                        AnimationBlendMode.Blend, new string[] { "Face_FaceGroup", "Face_L_EyeGroup", "Face_MouthGroup", "Face_R_EyeGroup" });
    public AnimationCollection eyesAnimations = new AnimationCollection(WrapMode.Once, 1, 0, Layer.EYES, AnimationBlendMode.Additive,
                                                                        new string[] { "Face_L_EyeGroup", "Face_R_EyeGroup" });
    public AnimationCollection eyelidAnimations = new AnimationCollection(WrapMode.Once, 1, 0, Layer.EYELIDS, AnimationBlendMode.Additive,
                                                                        new string[] { "Face_FaceGroup" });
    public AnimationCollection faceAnimations = new AnimationCollection(WrapMode.ClampForever, 1, 0, Layer.FACE, AnimationBlendMode.Additive,
                                                                        new string[] { "Face_FaceGroup", "Face_MouthGroup" });
    public AnimationCollection mouthAnimations = new AnimationCollection(WrapMode.ClampForever, 1, 0, Layer.MOUTH, AnimationBlendMode.Additive,
                                                                        new string[] { "Face_MouthGroup" });
}

[System.Serializable]
public class AnimationContainer {
    public string name;
    public AnimationValuePair[] animations;
    public float blendTime = 1;

    /// <summary>
    /// Sums the weights, draws rnd in [0, total] and returns the first entry whose running sum
    /// reaches rnd. For example, with weights 1 and 3 the total is 4, and rnd 2.5 passes the first
    /// entry (sum 1) and stops at the second (sum 4). When rnd is exactly 0, the first entry is
    /// returned even if its weight is 0.
    /// </summary>
    public string GetRandomAnimationName() {
        float totalProb = 0;
        foreach (AnimationValuePair pair in animations) {
            totalProb += pair.probability;
        }
        float rnd = Random.Range(0f, totalProb);
        float currentProb = 0;
        foreach (AnimationValuePair pair in animations) {
            currentProb += pair.probability;
            if (currentProb >= rnd) {
                return pair.animation;
            }
        }

        // Either way, "Idle" is the fallback name returned to the caller.
        if (animations.Length == 0) {
            Debug.LogWarning(string.Format("No animations in container ({0})", name));
        } else {
            Debug.LogWarning(string.Format("Error in probability calculation in container({0}), this should not happen", name));
        }

        return "Idle";
    }

    /// <summary>
    /// Containers with a null or empty name go last, and two such containers compare equal.
    /// Everything else is ordered by name, ignoring case.
    /// </summary>
    public class NameComparer : IComparer<AnimationContainer> {
        public int Compare(AnimationContainer x, AnimationContainer y) {
            if (x == null || x.name == string.Empty) {
                return y == null || y.name == string.Empty ? 0 : 1;
            }
            if (y == null || y.name == string.Empty) {
                return -1;
            }
            return new System.Collections.CaseInsensitiveComparer().Compare(x.name, y.name);
        }
    }
}

[System.Serializable]
public class AnimationValuePair : System.IComparable {
    public string animation;
    public float probability = 1;

    /// <summary>
    /// Empty names go last. Equal names are ordered by ascending probability, and different names
    /// by culture-sensitive, case-sensitive string order. Any other argument type throws
    /// ArgumentException.
    /// </summary>
    public int CompareTo(object obj) {
        if (obj is AnimationValuePair) {
            AnimationValuePair other = (AnimationValuePair)obj;
            if (animation == string.Empty) return 1;
            if (other.animation == string.Empty) return -1;
            if (animation == other.animation) {
                return probability.CompareTo(other.probability);
            } else {
                return animation.CompareTo(other.animation);
            }
        } else {
            throw new System.ArgumentException("object is not a AnimationValuePair");
        }
    }

    /// <summary>
    /// Follows the same rule as AnimationContainer.NameComparer, applied to the animation field.
    /// RigInformation.Validate sorts with it, which pushes blanked names to the end.
    /// </summary>
    public class AnimationNameComparer : IComparer<AnimationValuePair> {
        public int Compare(AnimationValuePair x, AnimationValuePair y) {
            if (x == null || x.animation == string.Empty) {
                return y == null || y.animation == string.Empty ? 0 : 1;
            }
            if (y == null || y.animation == string.Empty) {
                return -1;
            }
            return new System.Collections.CaseInsensitiveComparer().Compare(x.animation, y.animation);
        }
    }
}
#endregion
