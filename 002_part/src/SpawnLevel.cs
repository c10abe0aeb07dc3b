/*
 * Ranks spawn levels LOW, MEDIUM, HIGH as the integers 0, 1, 2.
 */
using UnityEngine;

public enum SpawnLevel {

	LOW,
	MEDIUM,
	HIGH
}
