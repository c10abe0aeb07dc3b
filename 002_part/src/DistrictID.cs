using UnityEngine;

/*
 * Enum for the different district IDs.
 */
public enum DistrictID {

	/// <summary>
	/// NONE is 0 and the default. Values follow declaration order, so reordering changes them.
	/// </summary>
	NONE,
	KOHISTAN,
	SWAT,
	HARIPUR,
	KHYBER,
	ORAKZAI,
	SARGODHA,
	CHINIOT,
	JHANG,
	MUZA,
	RAHIM,
	VEHARI,
	JACOB,
	LARKANA,
	KASHMORE,
	SANGHAR,
	MATIARI,
	THATTA,
	SIBI,
	DERA,
	JAFAR,
	PANJGUR,
	AWARAN
}
