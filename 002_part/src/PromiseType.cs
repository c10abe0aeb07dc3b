using UnityEngine;

/*
 * Enum of all the existing promise types
 */
public enum PromiseType {
	
	/// <summary>
	/// Names after NONE match the France promise cards in CardID.
	/// </summary>
	NONE,
	FR_FOOD_SMALL,
	FR_FOOD_LARGE,
	FR_IDP_CAMP,
	FR_FLOOD_WARNING,
	FR_LEVEE,
	FR_CHOLERA_MEDS,
	FR_STORAGE,
	FR_8
}
