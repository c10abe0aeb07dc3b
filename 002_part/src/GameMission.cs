/*
 * Handles mission signals for the demo build. On spawn, it runs the base Mission setup and then
 * InitSoundEvents. Signal reacts only to "_endDemo" by showing a notification with two buttons:
 * one reloads the main menu, and the other opens a web page.
 */
using UnityEngine;

public class GameMission : Mission {
#region MissionCode
	protected override void OnMissionSpawn(){
		base.OnMissionSpawn();
		
		this.InitSoundEvents();
	}

	public override void Signal(string signal){
		if(signal == "_endDemo"){
			GUIController.get.ShowNotification(Local.STR["Demo_EndMessage"]
				,Notification.Button(Local.STR["Demo_TryAgain"],delegate{
					// Clears the scene before LevelLoader loads the menu.
					GameController.get.ClearScene();
					LevelLoader.get.Load("MainMenu");
				})
				,Notification.Button(Local.STR["Demo_GotoWeb"],delegate{
					Application.OpenURL("http://www.demo-site.example");
					// Quits only outside the web player platforms.
					if(Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer){
						// do nothing, they can't close from the web player anyway
					}else{
						Application.Quit();
					}
				})
			);
		}
	}
#endregion
#region Sound
	protected void InitSoundEvents(){
		
	}

#endregion
#region misc
	private static Callback OnGameOver;
	private static Callback EventGameOver;
#endregion
}
