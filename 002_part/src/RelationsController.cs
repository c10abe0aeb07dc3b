/*
 * Hands out pleas to foreign relations, where a plea is a random promise paired with a demand and
 * a target to reach. The lazy get loads a prefab, fills both pools and clears the used flags.
 * AssignNewPlea sets currentPromise, currentDemand and either demandTarget or a card target in
 * DataController. DemandFulfilled later tests the live game data in DataController.get against
 * that target. ApplyPromise grants one copy of the promised card and clears the plea.
 */
using UnityEngine;
using System.Collections.Generic;

public class RelationsController : MonoBehaviour {
	
	/// <summary>
	/// Pool of demands; a Demand's used flag marks it as taken since the last reset, so no demand
	/// repeats until every one has been handed out.
	/// </summary>
	protected List<Demand> demands = new List<Demand>();
	
	/// <summary>
	/// Promise pool; picks come from it uniformly and may repeat from plea to plea.
	/// </summary>
	protected List<PromiseType> promiseTypes = new List<PromiseType>();
		
	private static RelationsController instance = null;
	/// <summary>
	/// SetupPleas appends to the pools, so it is called only here, once per new instance; a second
	/// call would add duplicate entries.
	/// </summary>
	public static RelationsController get {
		get {
			if (instance == null) {
				instance = Instantiate(Resources.Load("Pakistan/EditMode/RelationsController", typeof(RelationsController))) as RelationsController;
				instance.SetupPleas();
				instance.ResetDemands();
			} 
			return instance;
		}
	}
		
	/// <summary>
	/// 19 demands and 8 promises go in; CARD_NUKE_INSPECT is handled by the switches below but is
	/// not in the pool, so AssignNewPlea never picks it.
	/// </summary>
	protected void SetupPleas() {
		demands.Add(new Demand(DemandType.POPULARITY));
		demands.Add(new Demand(DemandType.CONTROL));
		demands.Add(new Demand(DemandType.HEALTH));
		demands.Add(new Demand(DemandType.REBELS));
		demands.Add(new Demand(DemandType.REFUGEES));
		demands.Add(new Demand(DemandType.DEATHS));
		demands.Add(new Demand(DemandType.CARD_ARMY));
		demands.Add(new Demand(DemandType.CARD_CLEAN_CLOSET));
		demands.Add(new Demand(DemandType.CARD_LOOTERS));
		demands.Add(new Demand(DemandType.CARD_TAX));
		demands.Add(new Demand(DemandType.CARD_CORRUPTION));
		demands.Add(new Demand(DemandType.CARD_FOOD_SMALL));
		demands.Add(new Demand(DemandType.CARD_FOOD_LARGE));
		demands.Add(new Demand(DemandType.CARD_REBUILD_HOUSES));
		demands.Add(new Demand(DemandType.CARD_STORAGE));
		demands.Add(new Demand(DemandType.CARD_GUIDED_TOUR));
		demands.Add(new Demand(DemandType.CARD_LEVEE));
		demands.Add(new Demand(DemandType.CARD_FLOOD_WARNING));
		demands.Add(new Demand(DemandType.CARD_IDP_CAMP));
		
		
		promiseTypes.Add(PromiseType.FR_FOOD_SMALL);
		promiseTypes.Add(PromiseType.FR_FOOD_LARGE);
		promiseTypes.Add(PromiseType.FR_IDP_CAMP);
		promiseTypes.Add(PromiseType.FR_FLOOD_WARNING);
		promiseTypes.Add(PromiseType.FR_LEVEE);
		promiseTypes.Add(PromiseType.FR_CHOLERA_MEDS);
		promiseTypes.Add(PromiseType.FR_STORAGE);
		promiseTypes.Add(PromiseType.FR_8);
	}
	
	/// <summary>
	/// Makes every demand available again.
	/// </summary>
	protected void ResetDemands() {
		for (int i = 0; i < demands.Count; i++) {
			demands[i].used = false;
		}
	}
	
	
	/// <summary>
	/// Overwrites whatever plea the relation had; both pools must be non-empty, since the picks
	/// index straight into them.
	/// </summary>
	public void AssignNewPlea(ForeignRelation foreignRelation) {
		PromiseType promiseType = promiseTypes[Random.Range(0, promiseTypes.Count)];
		foreignRelation.currentPromise = promiseType;
		
		
		
		
		// Stops at the first unused demand found.
		bool allDemandsDone = true;
		for (int i = 0; i < demands.Count && allDemandsDone; ++i) {
			if (demands[i].used == false) {
				allDemandsDone = false;
			}
		}
		
		// Without this reset the loop below would never end once all demands are used.
		if (allDemandsDone) {
			ResetDemands();
		}
		
		// Keeps drawing until an unused one comes up; with 19 demands and 18 used, each draw
		// succeeds with chance 1/19, so about 19 draws are expected.
		int n;
		do {
			n = Random.Range(0, demands.Count);
		} while (demands[n].used);
		
		demands[n].used = true;
		foreignRelation.currentDemand = demands[n].demandType;
		// Must run after currentDemand is set, since it switches on that field.
		SetupSpecificDemandValue(foreignRelation);
	}
	
	/// <summary>
	/// Targets are set relative to the current value, so every demand asks for a change from where
	/// the game stands now; rebels, refugees and deaths are not clamped.
	/// </summary>
	protected void SetupSpecificDemandValue(ForeignRelation foreignRelation) {
		switch (foreignRelation.currentDemand) {
			case DemandType.POPULARITY: {
				// Example: popularity 97 gives 102, clamped to 100, which DemandFulfilled's >=
				// test can still meet.
				foreignRelation.demandTarget = Mathf.Clamp(DataController.get.data.popularity + 5, 0, 100);
			}
			break;
			
			case DemandType.CONTROL: {
				foreignRelation.demandTarget = Mathf.Clamp(DataController.get.data.control + 5, 0, 100);
			}
			break;
			
			case DemandType.HEALTH: {
				// Health is the one demand that asks for a fall; example: health 3 gives -2,
				// clamped to 0.
				foreignRelation.demandTarget = Mathf.Clamp(DataController.get.data.health - 5, 0, 100);
				foreignRelation.targetUpwards = false;
			}
			break;
			
			case DemandType.REBELS: {
				foreignRelation.demandTarget = DataController.get.data.rebelsKilled + 5;
			}
			break;
			
			case DemandType.REFUGEES: {
				foreignRelation.demandTarget = DataController.get.data.refugees + 2000;
			}
			break;
			
			case DemandType.DEATHS: {
				foreignRelation.demandTarget = DataController.get.data.deathToll + 1000;
			}
			break;
			
			case DemandType.CARD_ARMY:
			case DemandType.CARD_CLEAN_CLOSET:
			case DemandType.CARD_LOOTERS:
			case DemandType.CARD_NUKE_INSPECT:
			case DemandType.CARD_TAX:
			case DemandType.CARD_CORRUPTION:
			case DemandType.CARD_FOOD_SMALL:
			case DemandType.CARD_FOOD_LARGE:
			case DemandType.CARD_REBUILD_HOUSES:
			case DemandType.CARD_STORAGE:
			case DemandType.CARD_GUIDED_TOUR:
			case DemandType.CARD_LEVEE:
			case DemandType.CARD_FLOOD_WARNING:
			case DemandType.CARD_IDP_CAMP: {
				// Happier relations ask for more card plays: High 3, Medium 2, anything else 1.
				int target = foreignRelation.status == ForeignRelationStatus.High ? 3 : foreignRelation.status == ForeignRelationStatus.Medium ? 2 : 1;
				// Card demands keep no demandTarget on the relation; the count is stored on the
				// card that DemandToCard maps to.
				DataController.get.SetCardTarget(DemandToCard(foreignRelation.currentDemand), target);
			}
			break;
			
			default:
				// Reached for NONE or any demand type not listed, which gets no target.
				Debug.LogWarning(foreignRelation.currentDemand);
			break;
		}
	}
	
	/// <summary>
	/// Checks the demand against the live data, so the answer can change from call to call; NONE
	/// and unlisted types give false.
	/// </summary>
	public bool DemandFulfilled(ForeignRelation foreignRelation) {
		switch (foreignRelation.currentDemand) {
			case DemandType.POPULARITY: {
				int value = DataController.get.data.popularity;
				return value >= foreignRelation.demandTarget;
			}
			
			case DemandType.CONTROL: {
				int value = DataController.get.data.control;
				return value >= foreignRelation.demandTarget;
			}
			
			case DemandType.HEALTH: {
				int value = DataController.get.data.health;
				// Health is met by going down to the target, the opposite direction from every
				// other stat.
				return value <= foreignRelation.demandTarget;
			}
			
			case DemandType.REBELS: {
				int value = DataController.get.data.rebelsKilled;
				return value >= foreignRelation.demandTarget;
			}
			
			case DemandType.REFUGEES: {
				int value = DataController.get.data.refugees;
				return value >= foreignRelation.demandTarget;
			}
			
			case DemandType.DEATHS: {
				int value = DataController.get.data.deathToll;
				return value >= foreignRelation.demandTarget;
			}
			
			case DemandType.CARD_ARMY:
			case DemandType.CARD_CLEAN_CLOSET:
			case DemandType.CARD_LOOTERS:
			case DemandType.CARD_NUKE_INSPECT:
			case DemandType.CARD_TAX:
			case DemandType.CARD_CORRUPTION:
			case DemandType.CARD_FOOD_SMALL:
			case DemandType.CARD_FOOD_LARGE:
			case DemandType.CARD_REBUILD_HOUSES:
			case DemandType.CARD_STORAGE:
			case DemandType.CARD_GUIDED_TOUR:
			case DemandType.CARD_LEVEE:
			case DemandType.CARD_FLOOD_WARNING:
			case DemandType.CARD_IDP_CAMP: {
				// Compares two counters on the AdvisorCard held by DataController, the card found
				// through the same mapping SetupSpecificDemandValue used.
				AdvisorCard card = DataController.get.GetCard(DemandToCard(foreignRelation.currentDemand));
				return (card.totalUses >= card.lastUseCountBase);
			}
			
			default:
				break;
		}
		return false;
	}
	
	/// <summary>
	/// Each promise adds one copy of the FR_ card of the same name; NONE adds nothing but the plea
	/// is still cleared.
	/// </summary>
	public void ApplyPromise(ForeignRelation foreignRelation) {
		switch (foreignRelation.currentPromise) {
			case PromiseType.FR_FOOD_SMALL: {
				DataController.get.AdjustCardCount(CardID.FR_FOOD_SMALL, 1);
			}
			break;
			
			case PromiseType.FR_FOOD_LARGE: {
				DataController.get.AdjustCardCount(CardID.FR_FOOD_LARGE, 1);
			}
			break;
			
			case PromiseType.FR_IDP_CAMP: {
				DataController.get.AdjustCardCount(CardID.FR_IDP_CAMP, 1);
			}
			break;
			
			case PromiseType.FR_FLOOD_WARNING: {
				DataController.get.AdjustCardCount(CardID.FR_FLOOD_WARNING, 1);
			}
			break;
			
			case PromiseType.FR_LEVEE: {
				DataController.get.AdjustCardCount(CardID.FR_LEVEE, 1);
			}
			break;
			
			case PromiseType.FR_CHOLERA_MEDS: {
				DataController.get.AdjustCardCount(CardID.FR_CHOLERA_MEDS, 1);
			}
			break;
			
			case PromiseType.FR_STORAGE: {
				DataController.get.AdjustCardCount(CardID.FR_STORAGE, 1);
			}
			break;
			
			case PromiseType.FR_8: {
				DataController.get.AdjustCardCount(CardID.FR_8, 1);
			}
			break;
			
			default:
			break;
		}
		
		
		// Clearing makes a repeat call grant nothing, because the promise is then NONE.
		ClearPlea(foreignRelation);
	}
	
	/// <summary>
	/// Only the demand and promise are reset; demandTarget and targetUpwards keep their old values
	/// until the next AssignNewPlea.
	/// </summary>
	protected void ClearPlea(ForeignRelation foreignRelation) {
		foreignRelation.currentDemand = DemandType.NONE;
		foreignRelation.currentPromise = PromiseType.NONE;
	}
	
	/// <summary>
	/// Each card demand maps to the card of the same name. Anything that
	/// is not a card demand gives CardID.NONE.
	/// </summary>
	public CardID DemandToCard(DemandType demandType) {
		switch (demandType) {
			case DemandType.CARD_ARMY: {
				return CardID.ARMY;
			}
			
			case DemandType.CARD_CLEAN_CLOSET: {
				return CardID.CLEAN_CLOSET;
			}
			
			case DemandType.CARD_LOOTERS: {
				return CardID.LOOTERS;
			}
			
			case DemandType.CARD_NUKE_INSPECT: {
				return CardID.NUKE_INSPECT;
			}
			
			case DemandType.CARD_TAX: {
				return CardID.TAX;
			}
			
			case DemandType.CARD_CORRUPTION: {
				return CardID.CORRUPTION;
			}
			
			case DemandType.CARD_FOOD_SMALL: {
				return CardID.FOOD_SMALL;
			}
			
			case DemandType.CARD_FOOD_LARGE: {
				return CardID.FOOD_LARGE;
			}
			
			case DemandType.CARD_REBUILD_HOUSES: {
				return CardID.REBUILD_HOUSES;
			}
			
			case DemandType.CARD_STORAGE: {
				return CardID.STORAGE;
			}
			
			case DemandType.CARD_GUIDED_TOUR: {
				return CardID.GUIDED_TOUR;
			}
			
			case DemandType.CARD_LEVEE: {
				return CardID.LEVEE;
			}
			
			case DemandType.CARD_FLOOD_WARNING: {
				return CardID.FLOOD_WARNING;
			}
			
			case DemandType.CARD_IDP_CAMP: {
				return CardID.IDP_CAMP;
			}
		}
		return CardID.NONE;
	}
	
	/// <summary>
	/// Same 14 types as the card cases in the switches above and in DemandToCard; a new card demand
	/// must be added to all of these lists.
	/// </summary>
	public bool IsCardDemand(DemandType type) {
		return type == DemandType.CARD_ARMY
			|| type == DemandType.CARD_CLEAN_CLOSET
			|| type == DemandType.CARD_LOOTERS
			|| type == DemandType.CARD_NUKE_INSPECT
			|| type == DemandType.CARD_TAX
			|| type == DemandType.CARD_CORRUPTION
			|| type == DemandType.CARD_FOOD_SMALL
			|| type == DemandType.CARD_FOOD_LARGE
			|| type == DemandType.CARD_REBUILD_HOUSES
			|| type == DemandType.CARD_STORAGE
			|| type == DemandType.CARD_GUIDED_TOUR
			|| type == DemandType.CARD_LEVEE
			|| type == DemandType.CARD_FLOOD_WARNING
			|| type == DemandType.CARD_IDP_CAMP;
	}
	
}

[System.Serializable]
public class Demand {
	public DemandType demandType;
	public bool used;
	
	public Demand(DemandType demandType) {
		this.demandType = demandType;	
	}
	
}
