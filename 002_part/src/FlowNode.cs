/*
 * Holds one node's data (vertex links as an array and as a list, a water amount, a flow direction,
 * a world position, extra height, an edge flag and a linked-triangle count) and can copy itself.
 */
using UnityEngine;
using System.Collections;

class FlowNode:Object{
	public int[] vertexlinks;
	public ArrayList vertexlinks_list = new ArrayList();
	public float water;
	public Vector3 flowdirection;
	public Vector3 worldposition;
	public float additionalheight;
	public bool isEdge;
	public float linkedTriangles;
	
	public FlowNode(){
		
	}
	
	/// <summary>
	/// Only references are assigned, so the copy shares the vertexlinks array and vertexlinks_list
	/// with this node, and changing their contents shows in both.
	/// </summary>
	public FlowNode Clone(){
		return new FlowNode{
			vertexlinks=this.vertexlinks, 
			water=this.water, 
			flowdirection=this.flowdirection, 
			worldposition=this.worldposition, 
			additionalheight=this.additionalheight, 
			isEdge=this.isEdge,  
			vertexlinks_list=this.vertexlinks_list,
			linkedTriangles=this.linkedTriangles}; 
	}
}
