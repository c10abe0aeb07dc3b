/*
 * Identifies eight regions, numbered one to eight after NONE at zero.
 */
using UnityEngine;

public enum RegionID {
	
	// Default
	NONE,

	KHYBER,
	FATA,
	PUNJABNORTH,
	PUNJABSOUTH,
	NORTHBALO,
	SOUTHBALO,
	NORTHSINDH,
	SOUTHSINDH
}
