using UnityEngine;

/*
 * Enum of every card in the game and their ids.
 */
public enum CardID {

	/// <summary>
	/// NONE is 0, so it is the default value of any unset card field.
	/// </summary>
	NONE,
	
	// Country cards
	FOOD_SMALL,
	FOOD_LARGE,
	REBUILD_HOUSES,
	CHOLERA_MEDS,
	LOGISTICS,
	NGO_INVITE,
	STORAGE,
	GUIDED_TOUR,
	
	// Swat-exclusive
	LEVEE,
	
	// Jacobabad-exclusive
	FLOOD_WARNING,
	
	// Special area cards
	IDP_CAMP,
	
	// Army cards
	LOCAL_SUPPORTER,
	/// <summary>
	/// Members are numbered by position, so inserting or reordering one shifts every later value.
	/// </summary>
	CHINA_FRIEND,
	USA_FRIEND,
	SAVING_RAINY_DAY,
	POP_8,
	ARMY,
	
	// CM cards
	CLEAN_CLOSET,
	LOOTERS,
	NUKE,
	NUKE_INSPECT,
	TAX,
	HIT_WHERE_HURTS,
	CORRUPTION,
	
	// France promise cards
	FR_FOOD_SMALL,
	/// <summary>
	/// These names match the PromiseType members after NONE, but their numeric values differ.
	/// </summary>
	FR_FOOD_LARGE,
	FR_IDP_CAMP,
	FR_FLOOD_WARNING,
	FR_LEVEE,
	FR_CHOLERA_MEDS,
	FR_STORAGE,
	FR_8
}
