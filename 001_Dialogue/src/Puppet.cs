/*
 * Component holding a public reference to an Agent.
 */
using UnityEngine;

public class Puppet : MonoBehaviour {
	public Agent agent;
	
}
