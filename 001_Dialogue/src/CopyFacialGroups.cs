/*
 * Records the local position, rotation and scale of four named face group transforms under this
 * object when Init runs. LateUpdate then writes those values back every frame. This holds each
 * group at its Init pose, however animation moved it during the frame. Nothing is restored until
 * Init is called, and each call appends another set of entries.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Agents/Copy Facial Groups")]
public class CopyFacialGroups : MonoBehaviour {
    /// <summary>
    /// Empty until Init runs; a group not found in the hierarchy is logged and left out, so one
    /// Init call adds zero to four entries.
    /// </summary>
    List<TransformInfo> transformInfo = new List<TransformInfo>();

    public void Init() {
        var info = TransformInfo.GenerateTransformInfo(transform, "Face_FaceGroup");
        if (info != null) transformInfo.Add(info);
        else Debug.LogError(string.Format("{0}: Could not find {1}", transform.parent.gameObject.name, "Face_FaceGroup"), this);

        info = TransformInfo.GenerateTransformInfo(transform, "Face_L_EyeGroup");
        if (info != null) transformInfo.Add(info);
        else Debug.LogError(string.Format("{0}: Could not find {1}", transform.parent.gameObject.name, "Face_L_EyeGroup"), this);

        info = TransformInfo.GenerateTransformInfo(transform, "Face_MouthGroup");
        if (info != null) transformInfo.Add(info);
        else Debug.LogError(string.Format("{0}: Could not find {1}", transform.parent.gameObject.name, "Face_MouthGroup"), this);

        info = TransformInfo.GenerateTransformInfo(transform, "Face_R_EyeGroup");
        if (info != null) transformInfo.Add(info);
        else Debug.LogError(string.Format("{0}: Could not find {1}", transform.parent.gameObject.name, "Face_R_EyeGroup"), this);
    }

    /// <summary>
    /// Snapshot of one transform's local pose, taken when it is constructed.
    /// </summary>
    private class TransformInfo {
        Transform transform;
        Vector3   localPosition = Vector3.zero;
        Quaternion   localRotation = Quaternion.identity;	
        Vector3   localScale = Vector3.one;

        public TransformInfo(Transform transform) {
            this.transform      = transform;
            this.localPosition  = transform.localPosition;
            this.localRotation  = transform.localRotation;
            this.localScale     = transform.localScale;
        }

        /// <summary>
        /// Returns null when the hierarchy has no transform of that name, which Init reports as an
        /// error.
        /// </summary>
        public static TransformInfo GenerateTransformInfo(Transform hierachy, string name) {
            var result = Utilities.FindTransformByName(hierachy, name);
            if (result) return new TransformInfo(result);
			else return null;
        }

        public void RestoreTransform()
		{
			// Unity's overloaded bool check skips a transform that has been destroyed since the
			// snapshot.
			if (transform)
			{
				transform.localPosition  = localPosition;
				transform.localRotation  = localRotation;
				transform.localScale     = localScale;				
			}			
		}
    }

    /// <summary>
    /// Runs after the frame's animation has been applied, so the recorded pose replaces whatever
    /// the animation set.
    /// </summary>
    void LateUpdate() {
        foreach (var info in transformInfo) info.RestoreTransform();        
    }
}
