using UnityEngine;
using System.Collections;

/// <summary>
/// The persistent camera: its Camera (main), the screen area the GUI draws in, the fade colour over
/// the screen and the cutscene flag that GameController resets every frame.
/// </summary>
public class CameraController : MonoBehaviour, IStorable
{
	#region Singleton

	private static CameraController instance = null;

	public static CameraController get
	{
		get
		{
			if(instance == null && !GameController.isApplicationQuitting)
			{
				instance = Instantiate(Resources.Load("Standard/Instantiated/CameraController", typeof(CameraController))) as CameraController;
				instance.Init();
			}
			return instance;
		}
	}

	void Awake()
	{
		// A second copy destroys itself, so the persistent one keeps its state.
		if(instance != null && instance != this)
		{
			Destroy(gameObject);
			enabled = false;
		}
		else
		{
			instance = this;
			Init();
		}
	}

	private void Init()
	{
		DontDestroyOnLoad(gameObject);
		if(cameraComponent == null)
		{
			cameraComponent = GetComponent(typeof(Camera)) as Camera;
			if(cameraComponent == null)
			{
				cameraComponent = gameObject.AddComponent(typeof(Camera)) as Camera;
			}
		}
	}

	#endregion

	private Camera cameraComponent;

	/// <summary>True while a cutscene runs; set again every frame by whoever runs it.</summary>
	public bool cutscene = false;

	/// <summary>Drawn over the screen; its alpha also dims the GUI blocks below a modal one.</summary>
	public Color fadeColor = new Color(0f, 0f, 0f, 0f);

	/// <summary>A behaviour that drives the camera for a while (e.g. during a conversation).</summary>
	public Behaviour secondaryBehaviour;

	/// <summary>The camera of the controller.</summary>
	public static Camera main
	{
		get
		{
			return get.cameraComponent;
		}
	}

	/// <summary>True while the fade colour covers any of the screen.</summary>
	public bool drawFade
	{
		get
		{
			return fadeColor.a > 0f;
		}
	}

	/// <summary>The screen area in pixels, for GUI.BeginGroup and GUILayout.BeginArea.</summary>
	public Rect screenRect
	{
		get
		{
			return new Rect(0f, 0f, Screen.width, Screen.height);
		}
	}

	/// <summary>The screen area moved to the origin, for drawing inside a group of screenRect.</summary>
	public Rect normalizedScreenRect
	{
		get
		{
			Rect rect = screenRect;
			return new Rect(0f, 0f, rect.width, rect.height);
		}
	}

	public float screenWidth
	{
		get
		{
			return screenRect.width;
		}
	}

	public float screenHeight
	{
		get
		{
			return screenRect.height;
		}
	}

	/// <summary>Stops the secondary behaviour, so the camera returns to its default one.</summary>
	public void ClearSecondaryBehaviour()
	{
		if(secondaryBehaviour != null)
		{
			secondaryBehaviour.enabled = false;
			secondaryBehaviour = null;
		}
	}

	/// <summary>Ends cutscene, fade and secondary behaviour (GameController.ClearScene).</summary>
	public void Clear()
	{
		cutscene = false;
		fadeColor = new Color(0f, 0f, 0f, 0f);
		ClearSecondaryBehaviour();
	}

	#region IStorable

	public string storageID
	{
		get
		{
			return GetType().ToString();
		}
	}

	public Hashtable storageData
	{
		get
		{
			Hashtable hash = new Hashtable();
			hash["position"] = transform.position;
			hash["rotation"] = transform.rotation;
			hash["fadeAlpha"] = fadeColor.a;
			return hash;
		}
		set
		{
			transform.position = (Vector3)value["position"];
			transform.rotation = (Quaternion)value["rotation"];
			fadeColor.a = (float)value["fadeAlpha"];
		}
	}

	public Hashtable storageDataDefaults
	{
		get
		{
			Hashtable hash = new Hashtable();
			hash["position"] = Vector3.zero;
			hash["rotation"] = Quaternion.identity;
			hash["fadeAlpha"] = 0f;
			return hash;
		}
	}

	#endregion
}
