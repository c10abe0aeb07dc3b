/*
 * Shared base for actions that work on tagged scene objects. It holds the scene and tag, reports
 * zero time, checks that the tag exists, and draws cyan bounds around every object carrying that
 * tag.
 */
using UnityEngine;
using System;

public abstract class ManipulateObjectActionComponent : AgentActionComponent
{
    // The scene to operate in.
    public Scene scene = Scene.None;

    public string objectTag = string.Empty;

    public override float GetExecutionTime(ref Vector3 position)
    {
        CheckForErrors(false);
        return 0f;
    }

    public override string GetLabel(bool adv)
    {
        return adv ? string.Format("Manipulate {0}", objectTag) : "Manipulate Object";
    }

    public override void DrawGizmo(ref Vector3 position)
    {
        if (!error)
        {
            // Gizmos are drawn only when the last check passed, since looking up an undefined tag
            // throws.
            GameObject[] gameObjects = GameObject.FindGameObjectsWithTag(objectTag);
            foreach (GameObject gameObject in gameObjects)
            {
                Bounds bounds = Utilities.GetRendererBounds(gameObject);
                GizmoUtilities.DrawWireCube(bounds.center, bounds.size, Color.cyan);
            }
        }
    }

    protected override void CheckForErrors(bool verbose)
    {
        error = false;
        // The lookup result is discarded. Only the exception matters, because Unity throws for a
        // tag that is not defined.
        try { GameObject.FindWithTag(objectTag); }
        catch (Exception)
        {
            error = true;
            if (verbose) Debug.LogWarning(string.Format("The tag \"{0}\" doesn't exist", objectTag));
        }
    }
}
