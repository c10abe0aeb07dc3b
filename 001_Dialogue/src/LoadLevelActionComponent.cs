/*
 * Turns a level name and a list of background texture names into a LoadLevelAction. It flags an
 * error when any of those textures is missing from the AssetController.
 */
using UnityEngine;

[AddComponentMenu("Agents/Actions/Manipulate Game/Load Level")]
public class LoadLevelActionComponent : AgentActionComponent
{

    public string level = string.Empty;
    public string[] backgroundTextures = new string[]{};

    public override AgentAction GetAction()
    {
        return new LoadLevelAction(level, backgroundTextures);
    }

    protected override void CheckForErrors(bool verbose)
    {
        error = false;
        // Stops at the first missing texture, so at most one warning is logged per check. An empty
        // array leaves error false.
        foreach (string textureName in backgroundTextures)
        {
            if (!AssetController.get.HasTexture2D(textureName))
            {
                error = true;
                if (verbose)
                {
                    Debug.LogWarning(string.Format("No texture name {0} found in the assetController. Please check that " +
                        "the texture is in the Resources/Shared Assets/Texture folder and that path list (Tools/Build Path Lists) have been built", textureName));
                }
                break;
            }
        }
    }

    public override string GetLabel(bool adv)
    {
        // Only the texture names are validated; the level name itself is never checked.
        return "Load " + (adv ? level : "Level");
    }
}
