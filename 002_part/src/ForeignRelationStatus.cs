/*
 * Orders relation status Low, Medium, High as the integers 0, 1, 2.
 */
using UnityEngine;

public enum ForeignRelationStatus {
		
	Low,
	Medium,
	High
}
