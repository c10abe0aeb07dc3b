/*
 * A player with basket actions: a move that replaces every queued action, and an idle pose that
 * prefers a container over a single animation.
 */
using UnityEngine;

[AddComponentMenu("Agents/Player")]
public class GamePlayer : Player {
	protected override void Start() {
		base.Start();
		
	}	
	protected override void Update() {
		base.Update();
	}
	
	public void BasketMoveTo(Vector3 point){
		ClearQueue();
		AddAction(new MoveAction(point,"MoveNormalBasket"));
	}
	
	public void PlayDefaultBasketAnimation(){
		// If neither a container nor an animation named IdleBasket exists, nothing is played.
		if(template.HasContainer("IdleBasket")){
			PlayContainer("IdleBasket");		
		}else if(template.HasAnimation("IdleBasket")){
			BlendAnimation("IdleBasket");		
		}
	}
}
