using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Scene-wide singleton mapping scene names to NavMesh children; kept across level loads.
/// </summary>
public class PathFinder : MonoBehaviour 
{
	// Private vars
	// =============
	
	// Singleton instance
	private static PathFinder instance = null;
	
	// Holds all the walkMesh objects
	// key: a string which (should) represent a baseScene
	// value: the walkmesh object 
	private Dictionary<string,NavMesh> navMeshes;
	
	
	// Public vars
	// ============
	public Scene  		draw;
	public float    triangleScale   = 1f;

	// "Properties"
	// =============
	
	// Find a pathfinder in the scene, and boot it
	public static PathFinder get
	{
		get
		{
			if( instance == null )
			{
				// Built lazily from the first PathFinder found in the scene; unlike Awake, that is
				// where Init runs.
				instance = FindObjectOfType( typeof( PathFinder ) ) as PathFinder;
				
				if( instance != null )
				{
					instance.Init();
					
					DontDestroyOnLoad( instance );
				}
				else
				{
					Debug.LogError( string.Format( "No path finder found in scene {0}", Application.loadedLevelName ) );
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
	
	[ContextMenu("Recalculate all navMeshes")]
	void Init()
	{
		// Clear the old dictionary
		navMeshes = new Dictionary<string, NavMesh>();
		
		// Find all the walk maps
		foreach( NavMesh walkMap in GetComponentsInChildren( typeof( NavMesh ) ) )
		{			
			// Force it to the Ignore Raycast layer, if not already
			walkMap.gameObject.layer = 2;
			
			// Find all the walk maps, and initialze them
			if( !navMeshes.ContainsKey( walkMap.scene.ToString() ) )
			{
				walkMap.Init();
				
				// Register the map now that we know what scene it represents
				navMeshes.Add( walkMap.scene.ToString(), walkMap );
			}
			else
			{
				Debug.LogWarning( string.Format( "A navMesh for {0} already found, ignoring", walkMap.scene.ToString() ) );
			}
		}
	}
	
	public NavMesh GetMesh()
	{
		return GetMesh( Application.loadedLevelName );
	}
	
	public NavMesh GetMesh( Scene scene )
	{
		return GetMesh( scene.ToString() );
	}
	
	public NavMesh GetMesh( string sceneName )
	{
		// Check for a walk mesh dictionary, and if it exists get a map
		if( navMeshes.ContainsKey( sceneName ) )
		{
			return navMeshes[ sceneName ];
		}
		else
		{	
			// Returns null when missing; callers should check HasMesh first to avoid the error
			// log.
			Debug.LogError( string.Format( "No walk mesh found for {0}\nAvailable scenes are:", sceneName ) );
			
			foreach( KeyValuePair<string, NavMesh> item in navMeshes )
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
		return navMeshes.ContainsKey( sceneName );
	}
	
	[Obsolete ("PathFinder.HasMeshFor is obsolete, use PathFinder.HasMesh instead")]
	public bool HasMeshFor( Scene scene )
	{
		return navMeshes.ContainsKey( scene.ToString() );
	}
	
	// Shortcut wrapper for a new walk mesh
	[ContextMenu("Create new navMesh")]
	void CreateNewMesh()
	{
		if( gameObject.activeSelf )
		{
			GameObject newGameObject            = new GameObject();
			// Names the new mesh after the current level; its scene value must be set afterwards.
			newGameObject.name                  = Application.loadedLevelName;
			newGameObject.transform.parent      = transform;
			
			newGameObject.AddComponent( typeof( NavMesh ) );
		}
		else
		{
			Debug.LogWarning( string.Format( "New meshes can only be added to a path finder instance" ) );
		}
	}
	
	// Draw all the triangles in gizmos
	void OnDrawGizmos()
	{
		// Calling get from a gizmo may itself boot the singleton in edit mode.
		if( draw != Scene.None && PathFinder.get.navMeshes.ContainsKey( draw.ToString() ) )
		{
			PathFinder.get.navMeshes[ draw.ToString() ].Draw( triangleScale );
		}
	}
}

// Object to register how much extra cost it costs to go through a specific color.
[Serializable]
public class CostFactors
{  
	/// <summary>
	/// Defaults of 1 leave the cost unchanged.
	/// </summary>
	public float red 	= 1;
	public float green 	= 1;
	public float blue 	= 1;
	public float black 	= 1;
	
	public CostFactors() { }
	
	/// <summary>
	/// Packs components in order x=red, y=green, z=blue, w=black; the Vector4 conversions use the
	/// same order.
	/// </summary>
	public CostFactors( Vector4 v )
	{
		red   = v.x;
		green = v.y;
		blue  = v.z;
		black = v.w;
	}
	
	/// <summary>
	/// Returns a separate object, so changing the copy leaves the original unchanged.
	/// </summary>
	public CostFactors Copy()
	{
		return new CostFactors( new Vector4( red, green, blue, black ) );
	}
	
	public static implicit operator Vector4( CostFactors f )
	{
		return new Vector4( f.red, f.green, f.blue, f.black );
	}
	
	public static implicit operator CostFactors( Vector4 v )
	{
		return new CostFactors( v );
	}
}
