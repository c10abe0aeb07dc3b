using UnityEngine;

/// <summary>
/// Plays an audio clip.
/// </summary>
[AddComponentMenu("Agents/Actions/Manipulate Game/Play Audio")]
public class PlayAudioComponent : WaitActionComponent
{
	// The name of the sound to play
	public string audioName = string.Empty;
	
	// If this action should wait until the audio is done before continuing.
	public bool waitForAudio;
	
	// If the audio clip should play as a localized sound.
	public bool localize;
	
	// If the audio clip should play as a streamed sound.
	public bool streamed;

    public override AgentAction GetAction()
    {
        return new PlayAudioAction(audioName, waitForAudio, localize, streamed);
    }
    
    public override float GetExecutionTime(ref Vector3 position)
    {
        CheckForErrors(false);
		float waitTime = 0f;
		// Localized or streamed clips are not looked up in AssetController, so the wait time stays
		// 0 for them.
		if(waitForAudio){
			if(localize || streamed){
				Debug.LogWarning("Localized/streamed audio does not support WaitForAudio");
            } else if (AssetController.get.HasAudioClip(audioName)) {
                waitTime = AssetController.get.GetAudioClipByName(audioName).length;
            }
		}
		return waitTime;
    }

    protected override void CheckForErrors(bool verbose)
    {
        error = false;
        // Only plain clips are checked against AssetController. Localized or streamed names always
        // pass.
        if (!localize && !streamed && !AssetController.get.HasAudioClip(audioName))
        {
            error = true;
            if (verbose)
                Debug.LogWarning(string.Format("AssetController didn't contains a audio clip named {0}, try rebuilding path lists", audioName));
        }
    }

    public override string GetLabel(bool adv)
    {
		return "Play " + (adv ? audioName : "Audio");
    }
    
    protected override void OnValidate()
    {
        base.OnValidate();
        // Clears the inherited wait time on every validate, so the duration comes only from the
        // clip length.
        time = 0f;
    }
}
