using UnityEngine;

/// <summary>
/// Base of the in-game GUI of a scene (MenuGUI, EndGUI). The last one awoken or enabled is the
/// current one; GameController.ClearScene clears it.
/// </summary>
public class IngameGUI : MonoBehaviour
{
	#region Singleton

	protected static IngameGUI instance = null;

	/// <summary>The current in-game GUI; a plain one is made when the scene has none.</summary>
	public static IngameGUI get
	{
		get
		{
			if(instance == null)
			{
				instance = Instantiate(Resources.Load("Standard/InScene/IngameGUI", typeof(IngameGUI))) as IngameGUI;
			}
			return instance;
		}
	}

	#endregion

	void Awake()
	{
		Init();
	}

	/// <summary>Makes this the current GUI; subclasses show their blocks after calling it.</summary>
	protected virtual void Init()
	{
		instance = this;
	}

	/// <summary>Hides what the GUI shows; subclasses close their blocks here.</summary>
	public virtual void Clear()
	{
	}

	protected virtual void OnEnable()
	{
		instance = this;
	}

	protected virtual void OnDisable()
	{
		if(instance == this)
		{
			instance = null;
		}
	}
}
