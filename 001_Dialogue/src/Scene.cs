/// <summary>
/// The levels agents and meshes live in, named exactly like the levels (Agent.inScene and the
/// path and height finders compare the names). None (0) is no scene.
/// </summary>
public enum Scene
{
	None = 0,
	layers,
	MainMenu,
	Init,
	Help,
	Credits,
	Region,
	Area,
	Health,
	Popularity,
	Military,
	ForeignRelations,
	Newspaper,
	Ending,
	Statistics,
	EndOfDemo,
	Interior
}
