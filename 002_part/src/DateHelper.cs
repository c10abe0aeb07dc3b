/*
 * Turns a round number from 0 to 14 into a localized label through Local.STR.
 */
using UnityEngine;

public static class DateHelper {
	public static string DateString(int roundID){
		switch(roundID){
		case 0: return Local.STR["July4"];
		case 1: return Local.STR["July5"];
		case 2: return Local.STR["July6"];
		case 3: return Local.STR["July7"];
		case 4: return Local.STR["July8"];
		case 5: return Local.STR["July9"];
		case 6: return Local.STR["July10"];
		case 7: return Local.STR["July11"];
		case 8: return Local.STR["July12"];
		case 9: return Local.STR["July13"];
		case 10: return Local.STR["July14"];
		case 11: return Local.STR["July15"];
		case 12: return Local.STR["July16"];
		case 13: return Local.STR["July17"];
		case 14: return Local.STR["July18"];
		// Any other round, including negative values, gets the "Never" label.
		default: return Local.STR["Never"];
		}
	}
}
