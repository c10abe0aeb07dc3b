/*
 * Holds a rig's animation setup: a body clip collection, facial presets and named weighted
 * containers. Name lookups return a random clip name or a blend time, falling back to "Idle" and
 * 1. Inspector edits set TemplateController.refresh. The "Run validate" menu item normalizes the
 * data, and "Copy Rig" adds a duplicate component to the same object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Controllers/Rig Information %r")]
public class RigInformation : MonoBehaviour {
    public RigID rigID;

    /// <summary>
    /// Body clips use the BODY layer with Blend and no mixing transforms.
    /// </summary>
    public AnimationCollection bodyAnimations = new AnimationCollection(WrapMode.ClampForever, 1, 0, Layer.BODY, AnimationBlendMode.Blend);
    public FacialAnimation facialAnimations = new FacialAnimation();
    public AnimationContainer[] animationContainers = new AnimationContainer[0];
    public bool hasFacial;

    /// <summary>
    /// Clips with a null or empty name sort last, and the rest are ordered by name, ignoring case.
    /// </summary>
    public class AnimationClipNameComparer : IComparer<AnimationClip> {
        public int Compare(AnimationClip x, AnimationClip y) {
            if (x == null || x.name == string.Empty) {
                return y == null || y.name == string.Empty ? 0 : 1;
            }
            if (y == null || y.name == string.Empty) {
                return -1;
            }
            return new System.Collections.CaseInsensitiveComparer().Compare(x.name, y.name);
        }
    }

    /// <summary>
    /// Finds the first container whose name matches exactly, case included. A null or empty name
    /// returns "Idle" without a log. An unknown name logs a message, then also returns "Idle".
    /// </summary>
    public string GetRandomAnimationNameFromContainer(string containerName) {
        if (containerName != null && containerName != string.Empty) {
            foreach (AnimationContainer container in animationContainers) {
                if (container.name == containerName) {
                    return container.GetRandomAnimationName();
                }
            }
            Debug.Log(string.Format("No animation container with name \"{0}\" found in Rig ({1})", containerName, rigID));
        }
        return "Idle";
    }

    /// <summary>
    /// Uses the same search. The fallback of 1 equals AnimationContainer's default blendTime.
    /// </summary>
    public float GetAnimationBlendTimeForContainer(string containerName) {
        if (containerName != null && containerName != string.Empty) {
            foreach (AnimationContainer container in animationContainers) {
                if (container.name == containerName) {
                    return container.blendTime;
                }
            }
            Debug.Log(string.Format("No animation container with name \"{0}\" found in Rig ({1})", containerName, rigID));
        }
        return 1f;
    }

    void OnValidate() {
        TemplateController.refresh = true;
    }

    #region Validate

    [ContextMenu("Run validate")]
    protected void Validate() {
        TemplateController.refresh = true;
        if (!Utilities.IsSorted(bodyAnimations.animations, new AnimationClipNameComparer())) {
            Array.Sort(bodyAnimations.animations, new AnimationClipNameComparer());
        }

        List<string> containerNames = new List<string>();
        foreach (AnimationContainer container in animationContainers) {
            // Spaces are removed first. IncrementName is then applied until the name differs from
            // every earlier container's name.
            container.name = container.name.Replace(" ", string.Empty);
            while (containerNames.Contains(container.name)) {
                container.name = Utilities.IncrementName(container.name);
            }
            containerNames.Add(container.name);
            for (int j = 0; j < container.animations.Length; j++) {
                AnimationValuePair animationPair = container.animations[j];
                // A name that matches no body clip exactly is blanked. Blank entries then sort to
                // the end below.
                if (animationPair.animation != string.Empty) {
                    bool found = false;
                    foreach (AnimationClip clip in bodyAnimations.animations) {
                        if (clip && animationPair.animation == clip.name) {
                            found = true;
                            break;
                        }
                    }
                    if (!found) {
                        animationPair.animation = string.Empty;
                    }
                }
            }

            if (!Utilities.IsSorted(container.animations, new AnimationValuePair.AnimationNameComparer())) {
                Array.Sort(container.animations, new AnimationValuePair.AnimationNameComparer());
            }
        }

        // Containers are sorted only after the loop, so the sort sees the renamed values.
        if (!Utilities.IsSorted(animationContainers, new AnimationContainer.NameComparer())) {
            Array.Sort(animationContainers, new AnimationContainer.NameComparer());
        }
    }

    /// <summary>
    /// The copy gets rigID NONE and cloned collections. Its animationContainers and hasFacial keep
    /// their defaults (an empty array and false). The cloned collections still share their
    /// mixingTransforms arrays with this component.
    /// </summary>
    [ContextMenu("Copy Rig")]
    private void CopyRigComponent() {
        RigInformation copy = gameObject.AddComponent(typeof(RigInformation)) as RigInformation;
        copy.rigID = RigID.NONE;
        copy.bodyAnimations = bodyAnimations.Clone();

        copy.facialAnimations.headAnimations = facialAnimations.headAnimations.Clone();
        copy.facialAnimations.eyesAnimations = facialAnimations.eyesAnimations.Clone();
        copy.facialAnimations.eyelidAnimations = facialAnimations.eyelidAnimations.Clone();
        copy.facialAnimations.faceAnimations = facialAnimations.faceAnimations.Clone();
        copy.facialAnimations.mouthAnimations = facialAnimations.mouthAnimations.Clone();
    }
    #endregion
}
