/*
 * Handles item-hunt clicks and cursor hovers that hit no object. A point counts as walkable only
 * when the level has both a height mesh and a path mesh, the ray meets the height mesh, and a path
 * node lies at the hit point.
 */
using UnityEngine;

public class ItemHuntMouseController : GameMouseController
{
    protected override void ProcessMiss(MouseController.Click click)
    {
        // A walkable miss sends the player's basket to the hit point; otherwise nothing happens.
        Vector3 point = Vector3.zero;

        if(HeightFinder.get.HasMesh(Application.loadedLevelName) && PathFinder.get.HasMesh(Application.loadedLevelName) &&
            HeightFinder.get.GetMesh().GetPointFromRay(lastClick.mouseRay, out point) && PathFinder.get.GetMesh().GetNodeFromPosition(point) != null)
        {
            GamePlayer player = Player.get as GamePlayer;
            player.BasketMoveTo(point);
        }
    }

    protected override void ProcessCursorMiss(Ray ray)
    {
        Vector3 hit = Vector3.zero;

        // Without both meshes the cursor is left unchanged; with them, it shows the walk cursor
        // over walkable ground and the normal cursor elsewhere.
        if(HeightFinder.get.HasMesh(Application.loadedLevelName) && PathFinder.get.HasMesh(Application.loadedLevelName))
        {
            if (HeightFinder.get.GetMesh().GetPointFromRay(ray, out hit) && PathFinder.get.GetMesh().GetNodeFromPosition(hit) != null)
            {
                cursor = MouseController.get.walkCursor.info;
            }
            else
            {
                cursor = MouseController.get.normalCursor.info;
            }            
        }
    }
}
