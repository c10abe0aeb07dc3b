/*
 * Drives the storage operations on both storage engines and checks their results, their error
 * windows and what they leave on disk, in the profile list or in the saved games. Each test runs
 * in its own temporary folder as current directory, and Dispose puts the directory back, deletes
 * the folder and returns the storage location to auto-detect. Execute hands an operation to
 * Storage.Execute and steps frames until its callback fires; Ok and Refused build on it, and
 * Create, LogIn and SaveGame chain them in the order each engine needs. The last tests call Store,
 * Storage.Load and the database engine's reply parsing directly.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The storage jobs, run by their caller (no screen of the game calls them) through Storage.Execute on the file engine
/// (./Storage/ under a temporary current directory) and on the database engine (the stand-in storage server).
/// </summary>
public class StorageTests : IDisposable
{
	/// <summary>
	/// Constants so they can appear as InlineData arguments of the theories.
	/// </summary>
	const StorageLocation FILE = StorageLocation.FILE, DATABASE = StorageLocation.DATABASE;
	/// <summary>
	/// A folder of its own for each test instance, since xUnit makes a new instance per test.
	/// </summary>
	readonly string folder = Path.Combine(Path.GetTempPath(), "StorageTests-" + Guid.NewGuid().ToString("N"));
	readonly string oldDirectory = Environment.CurrentDirectory;
	/// <summary>
	/// A fresh profile name each run, so profiles left on the database server by earlier runs do
	/// not clash with this test's.
	/// </summary>
	readonly string name = "Ann" + Guid.NewGuid().ToString("N").Substring(0, 8);
	/// <summary>
	/// Set by the callback that Execute passes; null means the operation has not finished.
	/// </summary>
	StorageOperation.Operation done;

	public StorageTests()
	{
		Directory.CreateDirectory(folder);
		// File storage writes under ./Storage/, so the current directory decides where it lands.
		Environment.CurrentDirectory = folder;
	}

	public void Dispose()
	{
		// The current directory is restored before the folder is deleted, so the folder is no
		// longer in use when it goes.
		Environment.CurrentDirectory = oldDirectory;
		Directory.Delete(folder, true);
		SetLocation(StorageLocation.AUTO_DETECT);
	}

	// Engine.Reset destroyed the last engine while Storage kept its location: start from none, as a new program does.
	// FILE is then what the desktop player auto-detects at the first operation; DATABASE is chosen.
	static void SetLocation(StorageLocation location)
	{
		typeof(Storage).GetField("_location", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, StorageLocation.AUTO_DETECT);
		if (location == DATABASE) Storage.location = location;
	}

	static void Use(StorageLocation location)
	{
		// The game starts on the Help scene, giving the engine whose frames and windows the
		// operations run in.
		Game.Start("Help");
		SetLocation(location);
	}

	void Execute(StorageOperation.Operation o, int frames = 5)
	{
		// Cleared first, so a callback from an earlier operation is not taken for this one.
		done = null;
		Storage.Execute(o, delegate(StorageOperation.Operation executed) { done = executed; });
		// Stops as soon as the callback has run; with frames = 1 a slow operation is left still
		// busy.
		for (int frame = 0; frame < frames && done == null; frame++) Engine.Step();
	}

	/// <summary>Runs the operation, which must succeed.</summary>
	T Ok<T>(T o) where T : StorageOperation.Operation
	{
		Execute(o);
		// The callback receives the same operation object that was executed.
		Assert.Same(o, done);
		Assert.True(o.success, o.GetType().Name + " failed: " + o.status.description);
		return o;
	}

	/// <summary>Runs the operation, which must fail: its error window waits for OK, and OK ends it with its callback.</summary>
	void Refused(StorageOperation.Operation o, string error)
	{
		Execute(o);
		// A failed operation holds its callback back while its error window is shown.
		Assert.Null(done);
		Game.Control(error);
		Game.Click(Local.STR["OK"]);
		Assert.Same(o, done);
		Assert.False(o.success);
		// Find returns −1 once the error window is gone.
		Assert.Equal(-1, Game.Find(error));
	}

	void Create(StorageLocation location, PlayerProfile p)
	{
		// The name is checked first on both engines; the database also needs the profile created
		// before it can be saved.
		Ok(new StorageOperation.ProfileIsUnique(p.name));
		if (location == DATABASE) Ok(new StorageOperation.CreateProfile(p));
		Ok(new StorageOperation.SaveProfile(p));
	}

	/// <summary>A profile made current as each engine logs in: by its password, or chosen from the listed names.</summary>
	PlayerProfile LogIn(StorageLocation location, PlayerProfile p)
	{
		if (location == DATABASE) Ok(new StorageOperation.ProfileLogin(p));
		else
		{
			Ok(new StorageOperation.GetProfileNames());
			// File profiles are chosen by name from the list GetProfileNames has just read.
			Assert.True(PlayerProfileController.get.SetCurrentProfile(p.name));
			Ok(new StorageOperation.LoadProfile(PlayerProfileController.get.currentProfile));
		}
		return PlayerProfileController.get.currentProfile;
	}

	PlayerProfile NewProfile()
	{
		// The same name and password on each call, so a second call makes a separate object for
		// the same stored profile.
		return new PlayerProfile(name, "secret", name + "@example.org", PlayerProfile.Type.USER);
	}

	[Theory]
	[InlineData(FILE)]
	[InlineData(DATABASE)]
	public void CreatingAProfileChecksTheNameFirstAndRefusesOneThatExists(StorageLocation location)
	{
		Use(location);
		Create(location, NewProfile());
		// Once saved the name is no longer unique, and the check fails with its message.
		Refused(new StorageOperation.ProfileIsUnique(name), Local.STR["ProfileIsUnique0"]);
		// The refusal does not change the location the operation ran on.
		Assert.Equal(location, Storage.location);
		// The file engine keeps each profile in a folder named after it.
		if (location == FILE) Assert.True(File.Exists(Path.Combine("Storage", "Profiles", name, "Profile.data")));
		else Refused(new StorageOperation.CreateProfile(NewProfile()), Local.STR["CreateProfile0"]);
	}

	[Fact]
	public void DatabaseLoginMakesTheProfileCurrentAndRefusesAWrongPassword()
	{
		Use(DATABASE);
		Create(DATABASE, NewProfile());
		// A wrong password fails and leaves no profile registered under that name.
		Refused(new StorageOperation.ProfileLogin(new PlayerProfile(name, "wrong", "", PlayerProfile.Type.USER)), Local.STR["ProfileLogin0"]);
		Assert.False(PlayerProfileController.get.ProfileExists(name));
		PlayerProfile p = new PlayerProfile(name, "secret", "", PlayerProfile.Type.USER);
		Ok(new StorageOperation.ProfileLogin(p));
		// A successful login makes the passed object itself the current profile.
		Assert.Same(p, PlayerProfileController.get.currentProfile);
		Ok(new StorageOperation.LoadProfile(p));
		// The email is not given at login; it comes back only when the profile is loaded.
		Assert.Equal(name + "@example.org", p.email);
	}

	[Fact]
	public void FileProfilesAreListedFromTheirFoldersAndLoadedWhenChosen()
	{
		Use(FILE);
		Create(FILE, NewProfile());
		Create(FILE, new PlayerProfile("Bob", "", "", PlayerProfile.Type.USER));
		// Only the name is given; password and email must come from the profile file.
		PlayerProfile p = LogIn(FILE, new PlayerProfile(name));
		// Names are listed in the order the profiles were created.
		Assert.Equal(new[] { name, "Bob" }, PlayerProfileController.get.GetProfileNames());
		Assert.Equal(name, p.name);
		Assert.Equal("secret", p.password);
		Assert.Equal(name + "@example.org", p.email);
	}

	[Fact]
	public void DatabaseRetrievesThePasswordOfAKnownLoginOnly()
	{
		Use(DATABASE);
		Create(DATABASE, NewProfile());
		Ok(new StorageOperation.RetrievePassword(name + "@example.org"));
		Refused(new StorageOperation.RetrievePassword("nobody" + name), Local.STR["RetrievePassword0"]);
	}

	[Fact]
	public void FileDeletingAProfileRemovesItsFolderAndItsEntry()
	{
		Use(FILE);
		Create(FILE, NewProfile());
		PlayerProfile p = LogIn(FILE, NewProfile());
		Ok(new StorageOperation.DeleteProfile(p));
		// Deleting removes the profile's folder and its list entry, so the name counts as unique
		// again.
		Assert.False(Directory.Exists(Path.Combine("Storage", "Profiles", name)));
		Assert.False(PlayerProfileController.get.ProfileExists(name));
		Ok(new StorageOperation.ProfileIsUnique(name));
	}

	[Fact]
	public void FileDeletingAnEarlierProfileKeepsTheCurrentOne()
	{
		Use(FILE);
		foreach (string owner in new[] { "Bob", "Cid", name }) Create(FILE, new PlayerProfile(owner, "", "", PlayerProfile.Type.USER));
		Ok(new StorageOperation.GetProfileNames());
		// The third listed profile; once the first is deleted its index shifts, but the current
		// profile must stay the same object.
		PlayerProfile last = PlayerProfileController.get[2];
		PlayerProfileController.get.SetCurrentProfile(last.name);
		Ok(new StorageOperation.DeleteProfile(PlayerProfileController.get[0]));
		Assert.Same(last, PlayerProfileController.get.currentProfile);
	}

	PlayerProfile SaveGame(StorageLocation location, string savegame)
	{
		Create(location, NewProfile());
		PlayerProfile p = LogIn(location, NewProfile());
		Ok(new StorageOperation.SaveGame(p, new SavegameInfo(savegame, new DateTime(2026, 12, 13, 21, 0, 0))));
		// Saving adds the game to the profile's own list right away.
		Assert.Equal(savegame, Assert.Single(p.GetSavegames()).name);
		return p;
	}

	[Theory]
	[InlineData(FILE)]
	[InlineData(DATABASE)]
	public void SavedGamesAreListedWithTheirInfo(StorageLocation location)
	{
		Use(location);
		PlayerProfile p = SaveGame(location, "First");
		// The list is cleared so the two reads must rebuild it from storage, names first and then
		// the info with the saved time.
		p.GetSavegames().Clear();
		Ok(new StorageOperation.GetSavegameNames(p));
		Ok(new StorageOperation.GetSavegameInfos(p));
		SavegameInfo info = Assert.Single(p.GetSavegames());
		Assert.Equal("First", info.name);
		Assert.Equal(new DateTime(2026, 12, 13, 21, 0, 0), info.time);
	}

	[Theory]
	[InlineData(FILE)]
	[InlineData(DATABASE)]
	public void AGameSavedOnTheMapLoadsBackItsLevelVariablesAndAgents(StorageLocation location)
	{
		// Starting from Init and the campaign puts the game on the map, where a save has level
		// variables and agents to keep.
		Game.Start("Init");
		Game.Click("ToggleOff");
		Game.Click(Local.STR["StartYourCampaign"]);
		// The location is set after the game has started, as Use does.
		SetLocation(location);
		InfoController.get.SetVariable("Score", 7f);
		// An agent registers with a running GameController, which the map starts only when asked for.
		Assert.Empty(GameController.get.agents);
		((Agent)new GameObject("Visitor").AddComponent(typeof(Agent))).position = new Vector3(3, 0, 4);
		PlayerProfile p = SaveGame(location, "Before");
		Game.Click(Local.STR["GameMenu"]);
		Game.Click(Local.STR["QuitPrompt"]);
		Assert.Equal("MainMenu", Game.scene);
		Assert.Empty(GameController.get.agents);
		// Quitting left no agents and the score is now changed, so both must come back from the
		// loaded game.
		InfoController.get.SetVariable("Score", 1f);
		// Game.Log collects what is logged while the load and the settle time run, so an exception
		// during the load fails the test.
		string log = Game.Log(delegate
		{
			Ok(new StorageOperation.LoadGame(p, "Before"));
			Engine.Run(Host.settle);
		});
		Assert.DoesNotContain("Exception", log);
		Assert.Equal("Region", Game.scene);
		Game.Control(Local.STR["NextRound"]);
		// The loaded map is shown and the controller no longer reports loading.
		Assert.False(GameController.get.isLoading);
		Assert.Equal(7f, InfoController.get.GetVariable<float>("Score"));
		// The agent is back at the position it had when saved.
		Assert.Equal(new Vector3(3, 0, 4), Assert.Single(GameController.get.agents, a => a.name == "Visitor").position);
	}

	[Theory]
	[InlineData(FILE)]
	[InlineData(DATABASE)]
	public void DeletingAGameRemovesItFromStorageAndTheList(StorageLocation location)
	{
		Use(location);
		PlayerProfile p = SaveGame(location, "Gone");
		Ok(new StorageOperation.DeleteGame(p, "Gone"));
		Assert.Empty(p.GetSavegames());
		// Loading the deleted game fails with its message.
		Refused(new StorageOperation.LoadGame(p, "Gone"), Local.STR["LoadGame0"]);
	}

	[Fact]
	public void CancelAbortsABusyOperation()
	{
		Use(DATABASE);
		Create(DATABASE, NewProfile());
		StorageOperation.ProfileLogin login = new StorageOperation.ProfileLogin(NewProfile());
		// A single frame leaves the login busy with its connecting window open.
		Execute(login, 1);
		Assert.Null(done);
		Game.Control(Local.STR["ConnectingToServer"] + "...");
		Game.Click(Local.STR["Cancel"]);
		// Cancel ends the operation at once: the callback runs with a failure and no profile is
		// registered.
		Assert.Same(login, done);
		Assert.False(login.success);
		Assert.False(PlayerProfileController.get.ProfileExists(name));
	}

	[Fact]
	public void StoreRoundTripsNestedTablesArraysVectorsAndEnumsWithoutWritingTheSeparator()
	{
		Hashtable inner = new Hashtable();
		inner["loadedLevels"] = new[] { "Help", "Region" };
		inner["_position"] = new Vector3(1.5f, 0, -2);
		Hashtable table = new Hashtable();
		table["inner"] = inner;
		table["_rotation"] = new Quaternion(0, 0.6f, 0, 0.8f);
		table["type"] = PlayerProfile.Type.GUEST;
		table["count"] = 3;
		table["score"] = 0.1f;
		table["time"] = 638000000000000000L;
		table["visible"] = true;
		// The text holds the separator itself and characters that markup escapes, so Freeze must
		// encode it.
		table["text"] = "###Profiles/x.xml### 100% <b>&amp;\n";
		string frozen = Store.Freeze(table);
		// The separator never appears in the frozen form, even though the text contained it.
		Assert.DoesNotContain("###", frozen);
		Hashtable back = (Hashtable)Store.Thaw(frozen);
		Assert.Equal(new[] { "Help", "Region" }, (string[])((Hashtable)back["inner"])["loadedLevels"]);
		Assert.Equal(new Vector3(1.5f, 0, -2), (Vector3)((Hashtable)back["inner"])["_position"]);
		Assert.Equal(new Quaternion(0, 0.6f, 0, 0.8f), (Quaternion)back["_rotation"]);
		// An enum comes back as its int value, not as the enum type.
		Assert.Equal(1, (int)back["type"]);
		Assert.Equal(3, (int)back["count"]);
		Assert.Equal(0.1f, (float)back["score"]);
		Assert.Equal(638000000000000000L, (long)back["time"]);
		Assert.True((bool)back["visible"]);
		Assert.Equal(table["text"], back["text"]);
	}

	[Fact]
	public void StorageLoadFindsTheSectionOfItsDirectoryAndCutsItOut()
	{
		// Storage.data collects each saved section; it starts empty so only these three are in it.
		Storage.data = string.Empty;
		foreach (string owner in new[] { "Ann", "Bob", "Cid" })
		{
			Storage.directory = "Profiles/" + owner;
			Storage.Save(new PlayerProfile(owner, owner + "'s", "", PlayerProfile.Type.USER));
		}
		PlayerProfile p = new PlayerProfile();
		// A trailing slash still finds the section written without one.
		Storage.directory = "Profiles/Bob/";
		Assert.True(Storage.Load(p));
		Assert.Equal("Bob's", p.password);
		// Load cuts the section out, so loading the same directory again fails.
		Assert.False(Storage.Load(new PlayerProfile()));
		Storage.directory = "Profiles/Ann";
		Assert.True(Storage.Load(p));
		Assert.Equal("Ann", p.name);
		Storage.directory = "Profiles/Cid";
		Assert.True(Storage.Load(p));
		Assert.Equal("Cid's", p.password);
		// Once all three are loaded, nothing is left of the data.
		Assert.Equal(string.Empty, Storage.data);
	}

	/// <summary>The database engine's query for that operation, given the server's reply; its result and data.</summary>
	static bool Parse(string query, StorageOperation.Operation o, string reply, out string data)
	{
		// The query types are private classes nested in DatabaseStorageEngine, reached by
		// reflection and built with the operation as their only argument.
		Type type = typeof(DatabaseStorageEngine).GetNestedType(query, BindingFlags.NonPublic);
		object q = Activator.CreateInstance(type, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { o }, null);
		type.GetMethod("ParseResponse").Invoke(q, new object[] { reply });
		// data is what the reply carried after its header lines; result says whether the reply
		// counts as success.
		data = (string)type.GetProperty("data").GetValue(q);
		return (bool)type.GetProperty("result").GetValue(q);
	}

	[Fact]
	public void DatabaseRepliesCountOnlyInTheirExactFormAndWithoutAnErrorLine()
	{
		StorageOperation.ProfileIsUnique unique = new StorageOperation.ProfileIsUnique(name);
		string data;
		// After a header of BOOL, 1 and ARRAY 1 comes the value line, and only 1 counts as true.
		Assert.True(Parse("ProfileIsUnique", unique, "BOOL\n1\nARRAY 1\n1", out data));
		Assert.False(Parse("ProfileIsUnique", unique, "BOOL\n1\nARRAY 1\n0", out data));
		StorageOperation.GetSavegameNames names = new StorageOperation.GetSavegameNames(NewProfile());
		Assert.True(Parse("GetSavegameNames", names, "BOOL\n1\nARRAY 1\nFirst\nSecond", out data));
		// Each line after the header is one name; the names are joined with line breaks.
		Assert.Equal("First\nSecond", data);
		Assert.True(Parse("GetSavegameNames", names, "BOOL\n1\nARRAY 1", out data));
		// No lines after the header is a success with empty data.
		Assert.Equal(string.Empty, data);
		// An ERROR line makes the whole reply fail.
		Assert.False(Parse("GetSavegameNames", names, "BOOL\n1\nARRAY 1\nERROR", out data));
		Assert.True(Parse("GetSavegameInfos", new StorageOperation.GetSavegameInfos(NewProfile()), "BOOL\n1\nARRAY 1\n" + Zip.Compress("###a###") + "\n" + Zip.Compress("###b###"), out data));
		// Each line is decompressed on its own and the results are joined without a separator.
		Assert.Equal("###a######b###", data);
		string blob = Zip.Compress("###Profiles/Ann/PlayerProfile.xml###");
		// Compressed data split over two lines at character 9 is joined before decompressing, so
		// it parses back whole.
		Assert.True(Parse("GetProfileData", new StorageOperation.LoadProfile(NewProfile()), "BOOL\n1\nARRAY 1\n" + blob.Substring(0, 9) + "\n" + blob.Substring(9), out data));
		Assert.Equal("###Profiles/Ann/PlayerProfile.xml###", data);
	}
}
