/*
 * Empty class with no members besides a parameterless constructor.
 */
using UnityEngine;

public class TreeConditionalText
{
	public TreeConditionalText ()
	{
	}
}
