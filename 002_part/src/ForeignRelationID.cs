/*
 * Identifies six foreign relations; NONE is zero and so the default value.
 */
using UnityEngine;

	public enum ForeignRelationID {
		
		NONE,
		UN,
		FRANCE,
		UK,
		USA,
		CHINA,
		INDIA
	}
