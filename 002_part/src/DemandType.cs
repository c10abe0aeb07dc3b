using UnityEngine;

/*
 * Enum of all the different types of demand.
 */
public enum DemandType {

	/// <summary>
	/// NONE is 0. CARD_ entries share names with CardID members but have different numeric values.
	/// </summary>
	NONE,
	POPULARITY,
	CONTROL,
	HEALTH,
	REBELS,
	REFUGEES,
	DEATHS,
	CARD_ARMY,
	CARD_CLEAN_CLOSET,
	CARD_LOOTERS,
	CARD_NUKE_INSPECT,
	CARD_TAX,
	CARD_CORRUPTION,
	CARD_FOOD_SMALL,
	CARD_FOOD_LARGE,
	CARD_REBUILD_HOUSES,
	CARD_STORAGE,
	CARD_GUIDED_TOUR,
	CARD_LEVEE,
	CARD_FLOOD_WARNING,
	CARD_IDP_CAMP
}
