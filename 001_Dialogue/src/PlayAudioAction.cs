using UnityEngine;
using System.Collections;
using GameLibrary.Data;

/// <summary>
/// Plays a sound. When waiting, it relies on the WaitAction timer set from the clip length.
/// </summary>
public class PlayAudioAction : WaitAction {

	public PlayAudioAction() : this(string.Empty, false) {}
	public PlayAudioAction(string audioName) : this(audioName, false) {}
	public PlayAudioAction(string audioName, bool waitForAudio) : this(audioName, waitForAudio, false) {}
	public PlayAudioAction(string audioName, bool waitForAudio, bool localize) : this(audioName, waitForAudio, localize, false) {}
	

	/// <summary>
	/// Name of the audio to play.
	/// </summary>
	public string audioName = string.Empty;
	/// <summary>
	/// If true, the agent will wait till the audio is done playing.
	/// </summary>
	public bool waitForAudio;
	/// <summary>
	/// If true, the played audio will be fetched from the localized streamed audio controller.
	/// </summary>
	public bool localize;
	/// <summary>
	/// If true, the played audio will be fetched from the non-localized streamed audio controller.
	/// </summary>
	public bool streamed;

    public PlayAudioAction(string audioName, bool waitForAudio, bool localize, bool streamed) {
        this.audioName = audioName;
        this.waitForAudio = waitForAudio;
        this.localize = localize;
		this.streamed = streamed;

		// A time of zero means the inherited wait finishes straight away.
		time = 0;

        if (waitForAudio) {
            // Localized or streamed clips have no length available here, so they never wait.
            if (localize || streamed) {
                Debug.LogWarning("Localized/streamed audio does not support WaitForAudio");
                time = 0;
            } else {
                // The clip length is read at construction, so the asset must already be loaded by
                // then; an unknown name keeps the time at zero.
                if (AssetController.get.HasAudioClip(audioName)) time = AssetController.get.GetAudioClipByName(audioName).length;
            }
        }
    }

    public override void Init(Agent agent) {
        base.Init(agent);

		// Streamed and localized audio go to VoiceController; everything else goes to
		// AudioController by name.
		if (streamed || localize)
			VoiceController.get.Play(audioName, localize);
		else
        	AudioController.get.PlaySound(audioName);
    }

	public override string ToString()  {
		return string.Format(GetType().ToString() + ": audioName: {0}, waitForAudio: {1} [{2}]", audioName, waitForAudio, base.ToString());
	}


	#region IStorable members
	public override string storageID { get { return GetType().ToString(); } }
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			hs["audioName"] = audioName;
			hs["waitForAudio"] = waitForAudio;
			hs["localize"] = localize;
			hs["streamed"] = streamed;
			return hs;
		}
		set {
			base.storageData = value;
			audioName = (string)value["audioName"];
			waitForAudio = (bool)value["waitForAudio"];
			localize = (bool)value["localize"];
			streamed = (bool)value["streamed"];
		}
	}

	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			hs["audioName"] = string.Empty;
			hs["waitForAudio"] = false;
			hs["localize"] = false;
			hs["streamed"] = false;
			return hs;
		}
	}
	#endregion
}

public class PlayAudioAction_Storage
{
	public PlayAudioAction_Storage ()
	{
	}
}
