/*
 * On the Windows and Mac standalone players, switches the screen, fullscreen, to the last entry of
 * Screen.resolutions whose width/height is at least 1.3. Then, on every platform, it waits two
 * frames and loads the scene that follows this one in build order. The class name hides
 * UnityEngine.Resolution, so the struct is written out in full.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Resolution : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer) {
			// 1.3 lets 4:3 through (1024/768 = 1.333) and rejects 5:4 (1.25).
			float ratio = 1.3f;
			
			bool found = false;
			UnityEngine.Resolution bestRes = new UnityEngine.Resolution();
			
			UnityEngine.Resolution[] resolutions = Screen.resolutions;
			// Scans from the end, so the last matching entry in the list wins.
			for (int i = resolutions.Length - 1; i >= 0; --i) {
				UnityEngine.Resolution currentRes = resolutions[i];
				
				if ((float)currentRes.width / currentRes.height >= ratio) {
					bestRes = currentRes;
					found = true;
					break;
				}
			}
			
			
			if (found) {
				Debug.Log("Setting to "+ bestRes.width+"/"+bestRes.height);
				Screen.SetResolution(bestRes.width, bestRes.height, true);
			} else {
				Debug.LogWarning("Couldn't find 4:3 or wider resolution");
			}
		}
		
		StartCoroutine("ChangeScene");
	}
	
	
	IEnumerator ChangeScene() {
		yield return 0;
			
		yield return 0;
		
		Application.LoadLevel(Application.loadedLevel + 1);
	}
}
