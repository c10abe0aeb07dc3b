using UnityEngine;
/// <summary>
/// Foreign relations stores all the data relating to any of the other countries the player can contact in game.
/// It stores their degree of relation, current promise and current demand.
/// </summary>
public class ForeignRelation{
	/// <summary>
	/// Starts with no promise or demand. The enum defaults are assumed to mean NONE only if NONE is
	/// their zero value.
	/// </summary>
	public ForeignRelationID relationID; // relational ID
	public int relation; // degree of foreign relation
	public PromiseType currentPromise;
	/// <summary>
	/// Used as the format argument for demands that are not card demands.
	/// </summary>
	public int demandTarget = 0; // numeral target for what the country requires the player to reach
	public DemandType currentDemand;
	/// <summary>
	/// Direction flag for demandTarget: true means the value must rise to the target.
	/// </summary>
	public bool targetUpwards = true; // The direction to be going (up or down) bools easier to test
	
	public ForeignRelation(ForeignRelationID id, int relation){
		this.relationID = id;
		this.relation = relation;
	}
	
	// Enumerator for the foreign relation status
	public ForeignRelationStatus status{
		get{
			// Bands: below 30 is Low, 30 to 69 is Medium, 70 and above is High. A relation of
			// exactly 30 is Medium.
			if(this.relation < 30){
				return ForeignRelationStatus.Low;
			}else if(this.relation < 70){
				return ForeignRelationStatus.Medium;
			}else{
				return ForeignRelationStatus.High;
			}
		}
	}
	
	// The current promise as a string 1st is a long and 2nd is short format
	public string promise{
		get{
			if(currentPromise == PromiseType.NONE) return "-";
			else{
				// The localization key is the enum name, so renaming a PromiseType value needs a
				// matching key in Local.STR.
				return Local.STR[currentPromise.ToString()];
			}
		}
	}
	
	public string promiseShort{
		get{
			if(currentPromise == PromiseType.NONE) return "-";
			else{
				return Local.STR[currentPromise.ToString()+"_Short"];
			}
		}
	}
	

	// The current demand as a string with the demand target or {difference}
	// 1st is a long and 2nd is short format
	public string demand{
		get{
			if(this.currentDemand == DemandType.NONE){
				return "-";
			}
			// Card demands show a live difference from DataController instead of the stored
			// target. The key is "<Demand>_<Country>", so each demand/country pair needs its own
			// string.
			if(RelationsController.get.IsCardDemand(this.currentDemand)){
				int difference = DataController.get.GetCardDemandDifference(this.currentDemand);
				return string.Format(Local.STR[currentDemand.ToString()+"_"+relationID.ToString()],difference);
			}else{
				return string.Format(Local.STR[currentDemand.ToString()+"_"+relationID.ToString()],demandTarget);
			}
		}
	}
	
	public string demandShort{
		get{
			if(this.currentDemand == DemandType.NONE){
				return "-";
			}
			if(RelationsController.get.IsCardDemand(this.currentDemand)){
				int difference = DataController.get.GetCardDemandDifference(this.currentDemand);
				// The short form uses the same key with "_Short" appended.
				return string.Format(Local.STR[currentDemand.ToString()+"_"+relationID.ToString()+"_Short"],difference);
			}else{
				return string.Format(Local.STR[currentDemand.ToString()+"_"+relationID.ToString()+"_Short"],demandTarget);
			}
		}
	}
	
	// whether this country has a plea or not
	// used so the player is only notified and met with UI plea demands when necessary
	// for that country
	public bool hasPlea{
		get{
			// A plea needs both a promise and a demand. Either one alone does not count.
			return (this.currentPromise != PromiseType.NONE && this.currentDemand != DemandType.NONE);
		}	
	}
}
