/*
 * Empty MonoBehaviour: it holds no fields, and its constructor does nothing.
 */
using UnityEngine;

public class MapGUI : MonoBehaviour
{	
	public MapGUI()
	{
	}
}
