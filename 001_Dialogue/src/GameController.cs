/*
 * Keeps one persistent game controller that drives each frame. After a level load it restores
 * stored object states and raises load signals, then runs agent logic in passes until no agent
 * asks for another, updates their puppets and hands the frame to the mouse controller. Signals go
 * out through signalEvent and are remembered for the frame they were sent in, so
 * SignalSentThisFrame can answer later in that frame. Saving writes the scene name, mission and
 * visited levels into a Hashtable, while agents, camera, info and profile are saved to their own
 * subdirectories under Storage.directory. Loading clears the scene, starts the level load and
 * finishes in the LoadTheRest coroutine once the level loader is idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameController
	:
		MonoBehaviour,
		IStorable
{
	
	/// <summary>
	/// Raised for each non-empty signal passed to SendSignal; ClearScene drops all of its
	/// subscribers.
	/// </summary>
	public event SignalHandler signalEvent;
	
	/// <summary>
	/// Raised by PauseGame after time scale is set to 0; unpauseEvent is raised by UnpauseGame
	/// after it is set back to 1.
	/// </summary>
	public event Callback pauseEvent;
	public event Callback unpauseEvent;
	
	/// <summary>
	/// Raised at the end of ClearScene, after scene objects are destroyed and the controllers are
	/// cleared.
	/// </summary>
	public event Callback clearEvent;
	
	/* Fields */

	private static GameController instance = null;
	
	/// <summary>
	/// Static so the get accessor can tell that shutdown has begun and does not create a new
	/// controller during quit.
	/// </summary>
	private static bool _isApplicationQuitting;
	
	/// <summary>
	/// Set in OnLevelWasLoaded and consumed by the next Update, which is where the load signals and
	/// the state restore happen.
	/// </summary>
	private bool levelJustLoaded;
	private bool _isLoading;

	/// <summary>
	/// Mission to spawn on the next level load; OnLevelWasLoaded spawns it, copies it to the
	/// current mission name and empties it, and the storage setter fills it from saved data.
	/// </summary>
	public string spawnMissionName   = string.Empty;
	
	private string _currentMissionName = string.Empty;
	
	public List<Agent> agents = new List<Agent>(); // We do need this to be public, otherwise we won't receive
											   // the signals from the flow managers correctly.
	
	private List<string> loadedLevels = new List<string>();

	/// <summary>
	/// Frame of the last handled level load; a second call in the same frame, for example from Init
	/// and then from the engine callback, is ignored.
	/// </summary>
	private int lastCall = -1;
	/// <summary>
	/// Frame that sentSignals belongs to; -1 means no signal yet, so the first RegisterSignal
	/// always resets the list.
	/// </summary>
	protected int signalFrame = -1;
	/// <summary>
	/// Signals sent during frame signalFrame; emptied on the first signal of a new frame.
	/// </summary>
	protected List<string> sentSignals = new List<string>();

	/// <summary>
	/// Text that the SendSignal context menu item (DoSend) sends in play mode.
	/// </summary>
	public string signal = string.Empty;


	/* Properties */
	
	public static GameController get
	{
		get
		{		
			if( Application.isPlaying )
			{
				// Lazily instantiates the controller from its resource prefab when one is asked
				// for and the application is not quitting.
				if( instance == null && !isApplicationQuitting )
				{
					Debug.LogWarning( "There is no GameController running, instanciating one" );
					
					instance = Instantiate( Resources.Load( "Standard/InScene/GameController", typeof(GameController) ) ) as GameController;
					instance.Init();
				}
				
				return instance;
			}
			else
			{
				// Outside play mode callers receive null, so editor code cannot rely on this
				// accessor.
				Debug.LogError( "GameController not available in edit mode" );
				return null;
			}
		}
	}
	
	public static bool exist
	{
		get
		{
			// Unlike get, this never creates an instance, so it can be checked during shutdown.
			return instance != null;
		}
	}
	
	public static void QuitApplication()
	{
		// In web player builds the quit is done by defining a JavaScript function on the hosting
		// page that navigates it away, then calling it.
		if( Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer )
		{
			Application.ExternalEval("function CloseQuitExit() { document.location = 'http://www.game-site.example'; }");
			Application.ExternalCall("CloseQuitExit");
		}
		else
		{		
			Application.Quit();
		}
		
		// Application.Quit has no effect in the editor, hence the log message.
		if( Application.isEditor )
		{
			Debug.Log( "If this was a real build, the application had now been closed." );
		}
	}
	
	void Awake()
	{
		// A second controller, for example one placed in a newly loaded scene, destroys itself so
		// the persisted one stays the only instance.
		if( instance != null && instance != this )
		{
			Destroy( gameObject );
			enabled = false;
		}
		else
		{
			instance = this;
			// Keeps the controller alive across level loads, so subscribers, agents and the
			// loaded-level history persist.
			DontDestroyOnLoad( this );
			
			Init();
		}
	}
	
	/// <summary>
	/// Touches the controllers so their data loads before any level does, then handles the level
	/// already open as just loaded, so the first Update sends its load signals.
	/// </summary>
	void Init()
	{
		// make sure the database is loaded before a level is being loaded
		LocalizationController.get.Touch();
		AssetController.get.Touch();
		VoiceController.get.Touch();
		MissionController.get.GetMissionList();
		
		OnLevelWasLoaded( Application.loadedLevel );
	}
	
	public static bool isApplicationQuitting
	{
		get
		{
			return _isApplicationQuitting;
		}
		private set
		{
			_isApplicationQuitting = value;
		}
	}
	
	void OnApplicationQuit()
	{
		isApplicationQuitting = true;
	}
	
	public string currentMissionName
	{
		get
		{
			return _currentMissionName;
		}
	}
	
	public Agent[] agentsCopy
	{
		get
		{
			// Returns a snapshot, so agents added or removed while the copy is being iterated do
			// not disturb the loop.
			return agents.ToArray();
		}
	}
	
	public static bool isWebPlayer
	{
		get
		{
			return Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer;
		}
	}

	private string[] loadedLevelsArray
	{
		get
		{
			// Copies the list out, so the stored array does not change with later changes to
			// loadedLevels.
			string[] arr = new string[loadedLevels.Count];
			loadedLevels.CopyTo( arr );
			
			return arr;
		}
		set
		{
			// Replaces the list rather than appending, so a loaded save fully defines the
			// visited-level history.
			loadedLevels = new List<string>();
			
			foreach( string s in value )
			{
				loadedLevels.Add( s );
			}
		}
	}

	
	/* Methods */
	
	void OnLevelWasLoaded( int level )
	{
		// Makes sure we're the instanced object, and ignores multiple calls during the same frame
		if( instance == this && lastCall != Time.frameCount )
		{
			// Only a mission requested through spawnMissionName is spawned; an empty name leaves
			// the current mission name unchanged.
			if( spawnMissionName != string.Empty )
			{
				MissionController.get.SpawnMission( spawnMissionName );
				_currentMissionName = spawnMissionName;
				spawnMissionName = string.Empty;
			}
			
			levelJustLoaded = true;
			
			lastCall = Time.frameCount;
		}
	}
	
	void Update()
	{
		if( levelJustLoaded )
		{
			levelJustLoaded = false;
			
			// The object actions' effects stored for this level are applied to its new objects.
			InfoController.get.ApplyStoredObjectStates();
			
			// Signals are built from the level name: a level named Harbor gives s__HarborLoad on
			// every load and s__HarborFirstLoad only while Harbor is not yet in loadedLevels.
			SendSignal( "s__" + Application.loadedLevelName + "Load" );
			
			if( !loadedLevels.Contains( Application.loadedLevelName ) )
			{
				SendSignal( "s__" + Application.loadedLevelName + "FirstLoad" );
				
				loadedLevels.Add( Application.loadedLevelName );
			}
		}
		
		// Cleared every frame before agents run, so it stays true for the rest of the frame only
		// if something sets it again later in this frame.
		CameraController.get.cutscene = false;

		ExecuteAgents();
		UpdatePuppets();
		
		// Mouse handling runs after agents and puppets, so it sees this frame's cutscene state.
		if( MouseController.exist )
		{
			MouseController.get.DoUpdate();
		}
	}
	
	public void PauseGame()
	{
		// Time scale 0 freezes time-based motion, but Update itself keeps running every frame.
		Time.timeScale = 0;
		
		if( pauseEvent != null ) pauseEvent();
	}
	
	public void UnpauseGame()
	{
		Time.timeScale = 1;
		
		if( unpauseEvent != null ) unpauseEvent();
	}
	
	public void SendSignal( string signal )
	{
		// Empty signals are ignored entirely: they are neither recorded nor broadcast.
		if( signal != string.Empty )
		{
			// Recorded before broadcasting, so a handler that calls SignalSentThisFrame sees the
			// signal it is handling.
			RegisterSignal( signal );
			
			if( signalEvent != null )
			{
				signalEvent( signal );
			}
		}
	}
	
	public bool SignalSentThisFrame( string signal )
	{
		// A signal counts only within the frame it was sent in; in a later frame the list is
		// stale, and the frame check returns false before the list is read.
		return signalFrame == Time.frameCount && sentSignals.Contains( signal );
	}
	
	protected void RegisterSignal( string signal )
	{
		if( signalFrame != Time.frameCount )
		{
			signalFrame = Time.frameCount;
			sentSignals.Clear();
		}
		
		sentSignals.Add( signal );
	}

	void ExecuteAgents()
	{
		bool keepGoing = false;
		
		do
		{
			keepGoing = false;
			
			// Copy agents to a small array to prevent concurrency errors
			foreach( Agent agent in agentsCopy )
			{
				// Any agent returning true causes another full pass: if one agent returns true on
				// the first pass, every agent runs again, and the loop ends after a pass in which
				// all return false.
				keepGoing |= agent.Execute();
			}
		} while ( keepGoing );
		
	}
	
	void UpdatePuppets()
	{
		foreach( Agent agent in agents )
		{
			agent.UpdatePuppet();
		}
	}
	
	public void ClearScene( )
	{
		// Objects under these roots survive; every other GameObject has its coroutines stopped and
		// is destroyed.
		GameObject[] allowed = new GameObject[]{
															gameObject, 
															CookieCutter.get.gameObject,
															PlayerProfileController.get.gameObject,
															GUIController.get.gameObject,
															CameraController.get.gameObject,
															AudioController.get.gameObject,
															Storage.engineGameObject,
															LevelLoader.get.gameObject };
		
		foreach( GameObject go in Object.FindObjectsOfType( typeof( GameObject ) ) )
		{
			if( !go.isDescendentOf( allowed ) )
			{
				foreach( MonoBehaviour script in go.GetComponents(  typeof( MonoBehaviour ) ) )
				{
					// Coroutines are stopped first because Destroy only takes effect later in the
					// frame.
					script.StopAllCoroutines();
				}
				
				Destroy( go );
			}
		}
		
		// Only signal subscribers are dropped; pause, unpause and clear subscribers are kept.
		signalEvent = null;
		
		// Visited levels are forgotten, so the next load of any level sends its FirstLoad signal
		// again.
		loadedLevels = new List<string>();
		
		_currentMissionName = string.Empty;
		
		InfoController.get.Clear();
		GUIController.get.Clear();
		CameraController.get.Clear();
		IngameGUI.get.Clear();
		
		if( clearEvent != null ) clearEvent();
	}
	
	/// <summary>
	/// Exposed in the component's inspector context menu; sends the signal field's text in play
	/// mode.
	/// </summary>
	[ContextMenu("SendSignal")]
	void DoSend()
	{
		if( Application.isPlaying )
		{
			SendSignal( signal );
		}
	}
	
	// IStorable implementation
	public bool isLoading
	{
		get
		{
			return _isLoading;
		}
		private set
		{
			_isLoading = value;
		}
	}
	
	public string storageID
	{
		// The type name serves as the save key.
		get { return this.GetType().ToString(); }
	}
	
	public Hashtable storageData
	{
		get
		{
			Hashtable hash = new Hashtable();

			// Storage.directory is shared state: each sub-save points it at a subdirectory, and
			// the base path is restored before returning.
			string baseDirectory = Storage.directory;
			
			hash["loadedLevelName"]	    = Application.loadedLevelName;
			// Saved under the spawn key, so loading respawns the current mission on the next level
			// load.
			hash["spawnMissionName"]    = currentMissionName;
			hash["loadedLevels"]        = loadedLevelsArray;
			
			// Flags whether an agent list existed; the loader reads agents.Count only when this is
			// true.
			hash["agents"]		= agents != null;
			
			if( agents != null )
			{
				int count = 0;
				
				for( int i = 0; i < agents.Count; i++ )
				{
					// Agents are keyed by position, so the third one is stored as
					// agents[2].storageID, and each is saved under Agents/ plus its storage id.
					hash["agents["+count+"].storageID"] = agents[i].storageID;
					Storage.directory = baseDirectory + "Agents/" + agents[i].storageID;

					Storage.Save( agents[i] );
					
					count++;
				}
				
				hash["agents.Count"] = count;
			}
			
			Storage.directory = baseDirectory + "Camera";
			Storage.Save( CameraController.get );
			
			Storage.directory = baseDirectory + "Info";
			Storage.Save( InfoController.get );
			
			Storage.directory = baseDirectory + "Profile";
			Storage.Save( PlayerProfileController.get.currentProfile );
			
			Storage.directory = baseDirectory;
			
			return hash; 
		}

		set
		{
			// isLoading stays true until LoadTheRest finishes, one frame after the last object is
			// loaded.
			isLoading = true;
			
			// Clearing first removes the old scene objects and signal subscribers before the saved
			// level is loaded.
			ClearScene();
			
			spawnMissionName   = (string)value["spawnMissionName"];
			loadedLevelsArray  = (string[])value["loadedLevels"];
			
			// Load level
			LevelLoader.get.Load( (string)value["loadedLevelName"] );
			
			// Load profile info
			string baseDirectory = Storage.directory;
			
			Storage.directory = baseDirectory + "Profile";
			Storage.Load( PlayerProfileController.get.currentProfile );
			
			Storage.directory = baseDirectory;
			
			// The remaining objects depend on the new level, so they are loaded in a coroutine
			// that waits for the level loader.
			StartCoroutine( "LoadTheRest", value );
		}
	}
	
	public Hashtable storageDataDefaults
	{
		get
		{
			Hashtable hash = new Hashtable();
			
			hash["spawnMissionName"]    = string.Empty;
			hash["variables"]			= new Hashtable();
			hash["loadedLevels"]		= new string[0];

			hash["agents"]				= false;
			
            // Reading these defaults also resets the info and camera controllers to their own
            // defaults, so this getter has side effects.
            InfoController.get.storageData = InfoController.get.storageDataDefaults;
			CameraController.get.storageData = CameraController.get.storageDataDefaults;
			
			return hash;
		}
	}
	
	
	
	IEnumerator LoadTheRest( Hashtable value )
	{
		// Waits frame by frame until the level loader reports it is done.
		while( LevelLoader.get.isLoading )
		{
			yield return 0;
		}
		
		string baseDirectory = Storage.directory;

		Storage.directory = baseDirectory + "Info";
		Storage.Load( InfoController.get );
		
		Storage.directory  = baseDirectory;
		
		// Load agents
		if( (bool)value["agents"] )
		{
			int agentsCount = (int)value["agents.Count"];
			int index    = 0;
			
			while( index < agentsCount )
			{
				string agentID = (string)value["agents["+index+"].storageID"];
				
				Agent agent = null;
				
				// Alright, search through the objects in the scene until we find a match

				// First, search the already loaded agents. This needs to be done seperatly
				// If we don't, we'll end up destroying the agents and overwriting the already
				// loaded data.

				int otherIndex = 0;
				// A saved id is matched against each agent's GameObject name, and the first match
				// is reused.
				while( otherIndex < agents.Count && agent == null )
				{
					Agent otherAgent = agents[ otherIndex ];
					
					if( otherAgent != null && agentID == otherAgent.name )
					{
						agent = agents[ otherIndex ];
					}
					
					otherIndex++;
				}

				if( agent == null )
				{
					// No existing agent matched, so a new GameObject named after the id gets a
					// fresh Agent to load into.
					GameObject agentNewGameObject = new GameObject( agentID );
					agent   = (Agent)agentNewGameObject.AddComponent( typeof( Agent ) );
				}
				
				Storage.directory = baseDirectory + "Agents/" + agentID;
				Storage.Load( agent );
				
				index++;
			}
		}

		// Load camera
		Storage.directory = baseDirectory + "Camera";
		Storage.Load( CameraController.get );
		
		// Load profile data
		Storage.directory = PlayerProfileController.get.currentProfile.profileDirectory;
		
		// Make sure load finishes in a new frame, since the storable objects might depend on each other
		yield return 0;
		
		// Cleared only after the extra frame, so dependent objects have finished loading when
		// isLoading turns false.
		isLoading = false;
	}
}
