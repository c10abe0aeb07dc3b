/*
 * Lazily loads the GameInfo asset from Resources on first access and caches it in a static field;
 * Clear does nothing.
 */
using UnityEngine;

public class GameInfo : MonoBehaviour {
	
	#region Singleton
	
	static GameInfo instance = null;
	public static GameInfo get{
		get{
			if(instance == null) {
				instance = Resources.Load("PlayingHistory/EditMode/GameInfo", typeof(GameInfo)) as GameInfo;
			}
			return instance;
		}
	}
	#endregion
	
	public void Clear(){
		
	}
}
