/*
 * Turns clicks and hovers that hit no object into walking. A ray is intersected with the level's
 * height mesh, and the hit point counts as walkable only if the path mesh has a node there.
 */
using UnityEngine;

public class GameMouseController : MouseController {
	
	protected override void ProcessMiss(Click click){
		Vector3 intersection = Vector3.zero;
		
		// The && chain short-circuits, so GetMesh is called only after HasMesh has confirmed a
		// mesh for the loaded level.
		if(HeightFinder.get.HasMesh (Application.loadedLevelName)
			&& PathFinder.get.HasMesh(Application.loadedLevelName)
			&& HeightFinder.get.GetMesh().GetPointFromRay (lastClick.mouseRay, out intersection)
			&& PathFinder.get.GetMesh().GetNodeFromPosition (intersection, automaticGraphUpdate)!=null)
		{
			// The double-click flag is passed on to the player's move.
			Player.get.MoveTo (intersection,lastClick.doubleClick);
		}
	}
	
	protected override void ProcessCursorMiss (Ray ray){
		Vector3 intersection = Vector3.zero;
		// If either mesh is missing for the loaded level, the cursor is left as it was.
		if(HeightFinder.get.HasMesh (Application.loadedLevelName)
			&& PathFinder.get.HasMesh(Application.loadedLevelName)
		){
			if(	HeightFinder.get.GetMesh().GetPointFromRay (ray, out intersection)
				&& PathFinder.get.GetMesh().GetNodeFromPosition (intersection, automaticGraphUpdate)!=null
			)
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
