/*
 * Names four arrow directions plus None, which is zero and so the default value.
 */
using UnityEngine;

public enum ArrowDirection {
	None,
	Left,
	Right,
	Down,
	Up,
}
