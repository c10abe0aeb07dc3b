/// <summary>
/// Three plain identifier lists for achievements, advisors and advisor topics, each numbered by
/// declaration order from zero.
/// </summary>
public enum AchievementId {
	HealthNut,
	ControlFreak,
	MisterPopular,
	Friend,
	MrPresident,
	TheDutchWay,
	TenPleas,
	ThousandPowerLeft,
	SecureNukes,
	PestControl,
	TVStar,
	CureCholera
}

public enum AdvisorID {
	NONE,
	HEALTH,
	POPULARITY,
	CONTROL,
	FOREIGNRELATIONS
}

public enum AdvisorTopic {
	NONE,
	HEALTH,
	POPULARITY,
	CONTROL,
	RELATIONS,
}
