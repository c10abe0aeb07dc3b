using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene-wide singleton mapping scene names to HeightMesh children; kept across level loads.
/// </summary>
public class HeightFinder : MonoBehaviour {

	// Private vars
	// =============
	private static HeightFinder instance = null;
	private Dictionary<string,HeightMesh> heightMeshes;
	
	
	// Public vars
	// ============
	public Scene  		draw;
	public float    triangleScale   = 1f;

	// "Properties"
	// =============
	
	// Find a height finder in the scene, and boot it
	public static HeightFinder get
	{
		get
		{
			if( instance == null )
			{
				// Built lazily from the first HeightFinder found in the scene; unlike Awake, that
				// is where Init runs.
				instance = FindObjectOfType( typeof( HeightFinder ) ) as HeightFinder;
				
				if( instance != null )
				{
					instance.Init();
					
					DontDestroyOnLoad( instance );
				}
				else
				{
					Debug.LogError( string.Format( "No height finder found in scene" ) );
				}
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
	
	// Some activity checking
	void Awake()
	{
		// Only removes duplicates; the instance is assigned in the get property, not here.
		if( instance != null && instance != this )
		{
			Destroy( gameObject );
			enabled = false;
		}
	}
	
	[ContextMenu("Recalculate all height meshes")]
	void Init()
	{
		// Clear the old dictionary
		heightMeshes = new Dictionary<string, HeightMesh>();

		// Find all the maps
		foreach( HeightMesh mesh in GetComponentsInChildren( typeof( HeightMesh ) ) )
		{			
			// Force it to the Ignore Raycast layer, if not already
			mesh.gameObject.layer = 2;

			// Find all the maps, and initialze them
			if( !heightMeshes.ContainsKey( mesh.scene.ToString() ) )
			{
				mesh.Init();
				
				// Register the map now that we know what scene it represents
				heightMeshes.Add( mesh.scene.ToString(), mesh );
			}
			else
			{
				Debug.LogWarning( string.Format( "A height mesh for {0} already found, ignoring", mesh.scene.ToString() ) );
			}
		}
	}
	
	public HeightMesh GetMesh()
	{
		return GetMesh( Application.loadedLevelName );
	}
	
	public HeightMesh GetMesh( Scene scene )
	{
		return GetMesh( scene.ToString() );
	}
	
	public HeightMesh GetMesh( string sceneName )
	{
		if( heightMeshes.ContainsKey( sceneName ) )
		{
			return heightMeshes[ sceneName ];
		}
		else
		{	
			// Returns null when missing; callers should check HasMesh first to avoid the error
			// log.
			Debug.LogError( string.Format( "No height mesh found for {0}\nAvailable scenes are:", sceneName ) );
			
			foreach( KeyValuePair<string, HeightMesh> item in heightMeshes )
			{
				Debug.LogError( item.Key + "\n" );
			}
			
			return null;
		}
	}
	
	public bool HasMesh()
	{
		return HasMesh( Application.loadedLevelName );
	}
	
	public bool HasMesh( Scene scene )
	{
		return HasMesh( scene.ToString() );
	}
	
	public bool HasMesh( string sceneName )
	{
		return heightMeshes.ContainsKey( sceneName );
	}
	
	// Shortcut wrapper for a new height mesh
	[ContextMenu("Create new heightMesh")]
	void CreateNewMesh()
	{
		// Names the new mesh after the current level; its scene value must be set afterwards.
		if( gameObject.activeSelf )
		{
			GameObject newGameObject            = new GameObject();
			newGameObject.name                  = Application.loadedLevelName;
			newGameObject.transform.parent      = transform;
			
			newGameObject.AddComponent( typeof( HeightMesh ) );
		}
		else
		{
			Debug.LogWarning( string.Format( "New meshes can only be added to a height finder instance" ) );
		}
	}
	
	// Draw all the triangles in gizmos
	void OnDrawGizmos()
	{
		// Calling get from a gizmo may itself boot the singleton in edit mode.
		if( draw != Scene.None && HeightFinder.get.heightMeshes.ContainsKey( draw.ToString() ) )
		{
			HeightFinder.get.heightMeshes[ draw.ToString() ].Draw( triangleScale );
		}
	}
	
}
