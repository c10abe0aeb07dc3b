/*
 * Enum listing all the available tutorials.
 */
public enum TutorialId {
	/// <summary>
	/// Region_Intro is 0, so an unset TutorialId holds this tutorial.
	/// </summary>
	Region_Intro,
	Area_Intro,
	Area_Intro2,
	Area_Refugees,
	Area_IDP,
	Area_Army,
	Area_Rebel,
	Area_Food,
	ForeignRelations_Plea,
	ForeignRelations_Stats
}
