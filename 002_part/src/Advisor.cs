/*
 * Pairs an advisor identifier with an integer value, both set at construction.
 */
using UnityEngine;

public class Advisor{
	public AdvisorID advisorID;
	public int value = 0;
	
	public Advisor(AdvisorID id, int value){
		this.advisorID = id;
		this.value = value;
	}
}
