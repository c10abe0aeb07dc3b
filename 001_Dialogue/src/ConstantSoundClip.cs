/*
 * A sound clip whose audio source is set to loop when it is initialized.
 */
using System;
using UnityEngine;

[Serializable]
public class ConstantSoundClip : SoundClip {

	public override void Init (GameObject gameObject) {		
		base.Init(gameObject);		
		if (audio != null) audio.loop = true;		
	}
}
