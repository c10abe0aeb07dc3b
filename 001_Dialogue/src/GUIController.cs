using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class GUIController : MonoBehaviour
{
	public delegate void DrawCustomBlock(GUIBlock block);
	
	private bool _available = true;
	private Color _color = Color.white;
	
	public event ProcessInput processInput;
	public GUISkin defaultSkin;
	
	// To optimize processing
	[HideInInspector]
	public string lastTooltip = string.Empty;
	public List<GUIBlock> blocks = new List<GUIBlock>();
	protected List<GUIBlock> blocksWaitingToBeAdded = new List<GUIBlock>();
	protected Stack<GUIBlock> priorityStack = new Stack<GUIBlock>();
	
	
	
	
	#region Singleton
	
	private static GUIController instance = null;
	
	public static GUIController get
	{
		get
		{
			// The instance is not recreated while the application quits, so callers may get null
			// then.
			if(instance == null && !GameController.isApplicationQuitting)
			{
				instance = Instantiate(UnityEngine.Resources.Load("Standard/Instantiated/GUIController", typeof(GUIController))) as GUIController;
				instance.Init();
			}
			return instance;
		}
	}
	
	public static bool exist
	{
		get
		{
			return instance != null;
		}
	}
	
	void Awake()
	{
		// A second copy destroys itself and disables so its Awake work does not replace the live
		// instance.
		if(instance != null && instance != this)
		{
			// Can't have a GUI controller if one already exists
			// It would duplicate all GUI controls
			Destroy(gameObject);
			
			// Continuing the Awake() function would result in redefining some important 
			//   vars, so we explicitly stop it here
			enabled = false;
		}
		else
		{
			instance = this;
			instance.Init();
		}
	}
	
	public void Clear()
	{
		blocks = new List<GUIBlock>();
		priorityStack = new Stack<GUIBlock>();
	}
	
	private void Init()
	{
		DontDestroyOnLoad(instance);
	}
	
	#endregion
	
	
	
	
	#region Properties
	
	public bool available
	{
		get
		{
			return _available;
		}
	}
	
	/** 
	 * This color can be used to tint all of the GUI at once.
	 * Use it to create fading.
	 */
	public Color color
	{
		get
		{
			return _color;
		}
	}
	
	#endregion
	
	#region Main functions
	
	/** 
	 * Fade out/in the whole GUI
	 */
	public void Fade(FadeType fading)
	{
		Fade(fading, 2f);
	}
	
	/** 
	 * Fade out/in the whole GUI, with a duration in seconds
	 */
	public void Fade(FadeType fading, float duration)
	{
		if(fading == FadeType.FADE_IN || fading == FadeType.FADE_OUT)
		{
			// Restarting cancels any fade in progress, so the newest request wins.
			StopCoroutine("DoFade");
			StartCoroutine("DoFade", new object[] { fading, duration });
		}
		else
		{
			Debug.LogWarning(string.Format("FadeType not handled: {0}", fading));
		}
	}
	
	/// <summary>
	/// Parameters arrive boxed through the string-based StartCoroutine; on a bad cast it falls back
	/// to a two-second fade in.
	/// </summary>
	private IEnumerator DoFade(params object[] parameters)
	{
		FadeType fading = FadeType.FADE_IN;
		float duration = 2.0f;
		try
		{
			fading = (FadeType)parameters[0];
			duration = (float)parameters[1];
		}
		catch(System.Exception e)
		{
			Debug.LogWarning("Invalid parameters in DoFade " + e);
		}
		
		if(fading == FadeType.FADE_OUT)
		{
			// The interface is marked unavailable as soon as a fade out starts, but available
			// again only once a fade in finishes.
			_available = false;
		}
		
		// Real time is used so fades still run when Time.timeScale is zero.
		float startTime = Time.realtimeSinceStartup;
		float startAlpha = fading == FadeType.FADE_IN ? 0.0f : 1.0f;
		float targetAlpha = fading == FadeType.FADE_OUT ? 0.0f : 1.0f;
		
		float elapsedTime;
		
		do
		{
			elapsedTime = Time.realtimeSinceStartup - startTime;
			// A zero or negative duration jumps straight to the target alpha.
			_color.a = duration > 0 ? Mathf.Lerp(startAlpha, targetAlpha, elapsedTime / duration) : targetAlpha;
			yield return 0;
		} while(duration > elapsedTime);
		
		if(fading == FadeType.FADE_IN)
		{
			_available = true;
		}
	}
	
	public bool waitingForUser
	{
		get
		{
			return priorityStack.Count > 0;
		}
	}
	
	#endregion
	
	#region GUI
	
	private int lastFrameSorted = -1;
	private int lastFrameInputWasProcessed = -1;
	
	private void OnGUI()
	{
		if(defaultSkin != null)
			GUI.skin = defaultSkin;
		
		// Sorting happens at most once per frame, since OnGUI runs several times per frame for
		// different events.
		if(Time.frameCount != lastFrameSorted && !blocks.IsSorted(new GUIBlock.DepthComparer()))
		{
			blocks.Sort(new GUIBlock.DepthComparer());
			lastFrameSorted = Time.frameCount;
		}
		
		// Hides GUI
		if(!InfoController.get.IsVariableSet("_HideGUI"))
		{
			// Draw each window here
			foreach(GUIBlock block in blocks)
			{
				// Save the current GUI settings
				GUISkin cachedSkin = GUI.skin;
				Color cachedColor = GUI.color;
				Color cachedBackgroundColor = GUI.backgroundColor;
				Color cachedContentColor = GUI.contentColor;
				bool cachedEnabled = GUI.enabled;
				Matrix4x4 cachedMatrix = GUI.matrix;
				string cachedTooltip = GUI.tooltip;
				Color dim = GUI.color;
				// Only the top modal block ignores the camera fade; every other block is dimmed by
				// it, multiplied by its own fade alpha.
				dim.a = block.alpha * (priorityStack.Count > 0 && priorityStack.Peek() == block ? 1f : (1f - CameraController.get.fadeColor.a));
				GUI.color = dim;
				
				block.processInput = false;
				// While a modal block is stacked it alone gets input; otherwise input is allowed
				// unless a cutscene runs with nobody talking.
				if(priorityStack.Count > 0)
				{
					if(priorityStack.Peek() == block)
					{
						block.processInput = true;
					}
				}
				else if(!CameraController.get.cutscene || ConversationAgent.isAnyTalking)
				{
					block.processInput = true;
				}
				
				block.SetEvent();
				
				block.Draw();
				
				block.RestoreEvent();
				
				// A block that may not take input must not leave its hover tooltip behind, so the
				// previous one is put back.
				if(!block.processInput)
				{
					GUI.tooltip = cachedTooltip;
				}
				
				// Restore the GUI settings
				GUI.skin = cachedSkin;
				GUI.color = cachedColor;
				GUI.backgroundColor = cachedBackgroundColor;
				GUI.contentColor = cachedContentColor;
				GUI.enabled = cachedEnabled;
				GUI.matrix = cachedMatrix;
			}
		}
		
		if(Event.current.type == EventType.Repaint)
		{
			lastTooltip = GUI.tooltip;
		}
		
		GUIUtilities.DrawTooltip(GUI.tooltip, Styles.get.postIt);
		
		// A block that consumed the event marks the frame, so processInput is not fired for a
		// click the interface already handled.
		if(Event.current.type == EventType.Used)
		{
			lastFrameInputWasProcessed = Time.frameCount;
		}
		
		// processInput fires at most once per frame, and only for mouse, key or repaint events.
		if(processInput != null && EventIsInput(Event.current) && lastFrameInputWasProcessed != Time.frameCount)
		{
			lastFrameInputWasProcessed = Time.frameCount;
			processInput();
		}
	}
	
	private bool EventIsInput(Event e)
	{
		return e.type == EventType.MouseDown || e.type == EventType.MouseUp ||
		       e.type == EventType.KeyDown || e.type == EventType.KeyUp ||
		       e.type == EventType.Repaint;
	}
	
	#region GUI.GUIBlock classes
	
	/**
	 * The base class for all new block
	 */
	public abstract class GUIBlock
	{
		// The higher the depth is, the less it can receive focus in event of an overlap
		public int depth = 0;
		// The alpha; invisible blocks won't process inputs
		public float alpha = 1;
		// A disabled block still draws, but won't process inputs
		public bool enabled = true;
		// Useful for lockscreens; put everything beneath to processInput = false
		public bool processInput = true;
		
		private EventType eventTypeCopy;
		private bool eventSaved;
		
		public class DepthComparer : IComparer<GUIBlock>
		{
			public int Compare(GUIBlock x, GUIBlock y)
			{
				if(x.depth < y.depth)
				{
					return -1;
				}
				else if(x.depth > y.depth)
				{
					return 1;
				}
				// Equal depths fall back to hash codes so distinct blocks rarely compare equal.
				return x.GetHashCode().CompareTo(y.GetHashCode());
			}
		}
		
		// For inheritance
		public abstract void Draw();
		
		#region Utilities
		
		// This allows to not execute the OnClick function if the GUIBlock is hidden
		// For instance, it could be used to make transitions.
		public void SetEvent()
		{
			// Only input events are masked; repaint must pass through so hidden or fading blocks
			// still draw.
			if(Event.current.type == EventType.MouseUp || Event.current.type == EventType.MouseDown || Event.current.type == EventType.KeyUp || Event.current.type == EventType.KeyDown)
			{
				// Modify the disabled Event-Type
				// 
				// Just changing the event type will break the repaint event.
				// (Since repaint events do not have any event parameters, 
				// we are safe to go.)
				if(!enabled || alpha < 1f || !processInput)
				{
					eventTypeCopy = Event.current.type;
					eventSaved = true;
					Event.current.type = EventType.Ignore;
				}
			}
		}
		
		/// <summary>
		/// Must follow every SetEvent so later blocks see the real event type.
		/// </summary>
		public void RestoreEvent()
		{
			if(eventSaved)
			{
				Event.current.type = eventTypeCopy;
				eventSaved = false;
			}
		}
		
		#endregion
	}
	
	
	/** 
	 * A class for creating custom GUIBlocks.
	 * Use DrawBlock as delegate to define what should happen when drawing
	 */
	public class CustomBlock : GUIBlock
	{
		public DrawCustomBlock drawBlock;
		
		public CustomBlock(DrawCustomBlock drawBlock)
		{
			this.drawBlock = drawBlock;
		}
		
		public override void Draw()
		{
			drawBlock(this);
		}
	}
	
	/**
	 * A class to inherit from to make a nice wrapper around the GUILayout.Window()
	 */
	public abstract class BaseWindow : GUIBlock
	{
		// This part is to create individual windows easily
		private static int nextID = 0;
		protected string title;
		private readonly int id;
		private Rect rect;
		private GUISkin skin;
		
		private bool firstDraw = true;
		// This boolean is cached for the subclass to see if it needs to process input
		// Without a cached version, it would be reset to 'false' at the first call of the DoWindow subclass
		// (which is different from the parent's DoWindow)
		private bool cachedProcessInput = true;
		
		
		public BaseWindow()	: this(string.Empty)
		{
		}
		
		public BaseWindow(string title)
		{
			id = nextID++;
			this.title = title;
			rect = new Rect();
			// This informs whether the constructor is called inside OnGUI
			// If so, the current GUI skin is kept for this window;
			//   otherwise the window draws with whatever skin is active
			var trace = new System.Diagnostics.StackTrace(true);
			var calledInsideOnGui = false;
			for(int i = 0; i < trace.FrameCount; i++)
			{
				var frame = trace.GetFrame(i);
				if(frame.GetMethod().Name == "OnGUI")
				{
					calledInsideOnGui = true;
					break;
				}
			}
			skin = calledInsideOnGui ? GUI.skin : null;
		}
		
		public sealed override void Draw()
		{
			if(skin != null)
				GUI.skin = skin;
			
			// Saved before GUILayout.Window, because the window callback runs later and
			// processInput may be reset in between.
			cachedProcessInput = processInput;
			
			// Width and height are zeroed after each repaint so GUILayout shrinks the window to
			// its content every frame.
			rect = GUILayout.Window(id, rect, BaseDoWindow, title);
			if(Event.current.type == EventType.Repaint)
			{
				// On the first repaint the size is known, so the window is centred in the camera's
				// screen rect, e.g. width 800, window 200 gives x 300.
				if(firstDraw)
				{
					Rect mainRect = CameraController.get.screenRect;
					rect.x = mainRect.x + (mainRect.width - rect.width) / 2;
					rect.y = mainRect.y + (mainRect.height - rect.height) / 2;
					if(processInput)
					{
						GUI.FocusWindow(id);
						GUI.BringWindowToFront(id);
					}
					firstDraw = false;
				}
				rect.width = 0f;
				rect.height = 0f;
			}
		}
		
		protected abstract void DoWindow(int windowID);
		
		private void BaseDoWindow(int windowID)
		{
			// Inside the window callback the flag is reset from the cached value, then events are
			// masked again for the window's own controls.
			processInput = cachedProcessInput;
			SetEvent();
			DoWindow(windowID);
			if(Event.current.type == EventType.Used)
			{
				get.lastFrameInputWasProcessed = Time.frameCount;
			}
			RestoreEvent();
		}
	}
	#endregion
	
	#endregion
	
	
	#region Helper functions
	
	public GUIBlock ShowNotification(string message, params Notification.Option[] options)
	{
		return ShowNotification(message, string.Empty, options);
	}
	
	public GUIBlock ShowNotification(string message, string title, params Notification.Option[] options)
	{
		Notification notification = new Notification(message, title, options);
		// Notifications use a very large depth and are always modal.
		notification.depth = 100000;
		ShowBlock(notification, 1, true);
		return notification;
	}
	
	/**
	 * Shows a BaseWindow by the GUIController
	 * @param window The window to display
	 */	
	public void ShowWindow(BaseWindow window)
	{
		ShowWindow(window, 1);
	}
	
	public void ShowWindow(BaseWindow window, bool priority)
	{
		ShowWindow(window, 1, priority);
	}
	
	public void ShowWindow(BaseWindow window, float time)
	{
		ShowWindow(window, time, false);
	}
	
	public void ShowWindow(BaseWindow window, float time, bool priority)
	{
		ShowBlock(window, time, priority);
	}
	
	public void CloseWindow(BaseWindow window)
	{
		CloseWindow(window, 1);
	}
	
	public void CloseWindow(BaseWindow window, float time)
	{
		CloseBlock(window, time);
	}
	
	
	public GUIBlock ShowBlock(DrawCustomBlock drawBlock)
	{
		return ShowBlock(drawBlock, 1);
	}
	
	public GUIBlock ShowBlock(DrawCustomBlock drawBlock, bool priority)
	{
		return ShowBlock(drawBlock, 1, priority);
	}
	
	public GUIBlock ShowBlock(DrawCustomBlock drawBlock, float time)
	{
		return ShowBlock(drawBlock, time, false);
	}
	
	public GUIBlock ShowBlock(DrawCustomBlock drawBlock, float time, bool priority)
	{
		CustomBlock block = new CustomBlock(drawBlock);
		ShowBlock(block, time, priority);
		return block;
	}
	
	protected void ShowBlock(GUIBlock block, float time, bool priority)
	{
		if(priority)
		{
			// Pushing on the stack makes this block the only one taking input until it closes.
			priorityStack.Push(block);
		}
		// The fading will start the next frame because it need to know the depth of the window
		if(gameObject.activeSelf)
		{
			blocksWaitingToBeAdded.Add(block);
			StartCoroutine(FadeBlockIn(block, time));
		}
		else
		{
			blocks.Add(block);
			block.alpha = 1;
		}
	}
	
	public void CloseBlock(GUIBlock block)
	{
		CloseBlock(block, 1);
	}
	
	public void CloseBlock(GUIBlock block, float time)
	{
		// Removing it from the stack first returns input to the blocks beneath even while it fades
		// out.
		if(priorityStack.Contains(block))
		{
			Utilities.Remove(block, ref priorityStack);
		}
		if(gameObject.activeSelf)
		{
			StartCoroutine(FadeBlockOut(block, time));
		}
		else
		{
			blocksWaitingToBeAdded.Remove(block);
			blocks.Remove(block);
		}
	}
	
	private IEnumerator FadeBlockIn(GUIBlock block, float time)
	{
		float startTime = Time.realtimeSinceStartup;
		// The block is moved into the drawn list one frame after ShowBlock, once its depth can be
		// sorted in.
		yield return 0;
		if(blocksWaitingToBeAdded.Contains(block))
		{
			blocksWaitingToBeAdded.Remove(block);
			blocks.Add(block);
		}
		while(block.alpha < 1)
		{
			yield return 0;
			block.alpha = time > 0 ? Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / time) : 1;
		}
	}
	
	private IEnumerator FadeBlockOut(GUIBlock block, float time)
	{
		float startTime = Time.realtimeSinceStartup;
		do
		{
			block.alpha = time > 0 ? Mathf.Clamp01(1 - (Time.realtimeSinceStartup - startTime) / time) : 0;
			yield return 0;
		} while(block.alpha > 0);
		blocksWaitingToBeAdded.Remove(block);
		blocks.Remove(block);
	}
	
	#endregion
}
