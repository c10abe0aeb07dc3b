using UnityEngine;

/// <summary>
/// Persistent object that GameController.ClearScene keeps; created on first use.
/// </summary>
public class CookieCutter : MonoBehaviour
{
	static CookieCutter instance = null;
	public static CookieCutter get {
		get {
			if (instance == null)
			{
				instance = new GameObject("CookieCutter").AddComponent(typeof(CookieCutter)) as CookieCutter;
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
	}	}
}
