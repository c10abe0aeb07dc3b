/*
 * These tests play the campaign through the same text commands as a user: click, hold, mouse,
 * release and hit. They also call DataController directly to check the rules behind those screens.
 * Many tests first write figures straight into dc.data or into a region or district, then call
 * Engine.Step so the GUI redraws before its labels are checked. The helpers build on one another:
 * NewCampaign reaches the Region map, PlayAllRounds loops NextRoundToNewspaper and the close
 * click, and SetEndFigures is meant to run inside PlayAllRounds' last-newspaper callback.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The full campaign, from the intro opened directly (behind the menu's demo check): intro, map, area and cards,
/// rounds, newspaper, ending, statistics.</summary>
public class CampaignTests
{
	static DataController dc { get { return DataController.get; } }

	/// <summary>The intro, the help toggle (off unless asked for) and Start Your Campaign.</summary>
	static void NewCampaign(bool help = false, string seed = null)
	{
		// The seed is passed on to Game.Start. One test uses the seed "1" to make its end roll
		// repeatable.
		Game.Start("Init", seed: seed);
		// Clicking the control labelled ToggleOff turns it into ToggleOn, as the intro test
		// checks, and leaves showingHelp false.
		if (!help) Game.Click("ToggleOff");
		Game.Click(Local.STR["StartYourCampaign"]);
		Assert.Equal("Region", Game.scene);
	}

	static string Header(CardID id) { return Local.STR[dc.GetCard(id).header]; }

	/// <summary>Holds the card (its button comes just before its title, cost and header), drags it onto the play frame and lets go.</summary>
	static void PlayCard(CardID id)
	{
		// For example, if the header is at control index 20, the hold goes to index 17. The point
		// 911,327 lies on the play frame.
		Game.Do("hold " + (Game.Find(Header(id)) - 3));
		Game.Do("mouse 911 327");
		Game.Do("release");
	}

	/// <summary>Clicks at a point of the GUI screen (y from the top) on a map object, as a mouse click there.</summary>
	static void ClickMap(float x, float y, string objectName)
	{
		Game.Do("mouse " + x + " " + y);
		Game.Do("hit " + objectName);
	}

	static void RunUntil(string scene, float seconds)
	{
		// Time advances one frame at a time, so the wait is counted in game seconds, not wall
		// time. On failure, the message carries a dump of the screen.
		for (float t = 0; t < seconds && Game.scene != scene; t += Engine.frameTime) Engine.Step();
		Assert.True(scene == Game.scene, "not in " + scene + ":\n" + Host.Screen());
	}

	static void NextRoundToNewspaper()
	{
		Game.Click(Local.STR["NextRound"]);
		RunUntil("Newspaper", 30);
		// Half a second more passes before the newspaper is read.
		Engine.Run(0.5f);
	}

	static void CloseNewspaper()
	{
		// The control just after the NextDay label closes the newspaper, whereas clicking NextDay
		// itself browses days.
		Game.Do("click " + (Game.Find(Local.STR["NextDay"]) + 1));
		Assert.Equal("Region", Game.scene);
	}

	static void PlayAllRounds(Action beforeTheLastClose)
	{
		// There are fourteen rounds; the day counter reads 13 after round 1, 12 after round 2, and
		// so on. The callback runs while the round-14 newspaper is open, so the figures it writes
		// are the ones the ending reads.
		for (int round = 1; round <= 14; round++)
		{
			NextRoundToNewspaper();
			if (round == 14) beforeTheLastClose();
			// The close is clicked directly, not through CloseNewspaper, because after the last
			// round the next scene is the Ending, not the Region.
			Game.Do("click " + (Game.Find(Local.STR["NextDay"]) + 1));
		}
		RunUntil("Ending", 5);
	}

	static void SetEndFigures(int popularity, int control, int health, int power)
	{
		dc.data.popularity = popularity;
		dc.data.control = control;
		dc.data.health = health;
		dc.data.politicalPower = power;
	}

	// ---- The jobs, from the main menu

	[Fact]
	public void IntroHelpToggleAndStartYourCampaignBeginANewGame()
	{
		Game.Start("Init");
		// The 5 is discarded. The new campaign starts at 790 (500 + 8 × 10 + 210), the figure
		// other tests start from.
		dc.data.politicalPower = 5;
		Game.Click("ToggleOff");
		Game.Control("ToggleOn");
		Game.Click(Local.STR["StartYourCampaign"]);
		Assert.Equal("Region", Game.scene);
		Assert.Equal(8, dc.data.regions.Count);
		Assert.Equal(6, dc.data.relations.Count);
		Assert.Equal(500 + 8 * 10 + 210, dc.data.politicalPower);
		Assert.Equal(0, dc.currentRound);
		Assert.False(dc.showingHelp);
		// A value just under 1 shows that the round timer has already begun counting down.
		Assert.True(dc.timeLeftPercentile > 0.9f && dc.timeLeftPercentile < 1f, "the round timer does not run");
	}

	[Fact]
	public void OverlayShowsTheDataAndOpensTheAdvisorScreensCardsAndMap()
	{
		NewCampaign();
		dc.data.health = 63;
		dc.data.politicalPower = 777;
		// This step lets the overlay redraw with the new health and power.
		Engine.Step();
		Game.Control(Local.STR["Health"] + ": 63%");
		Game.Control(Local.STR["Popularity"] + ": 50%");
		Game.Control("777");
		Game.Click(Local.STR["StatsLabel"]);
		Assert.Equal("Health", Game.scene);
		// Two controls carry the CardsLabel text; the second opens the Area with the Popularity
		// advisor. Its list position is turned into a control index for "click".
		Game.Do("click " + GUI.controls.FindAll(c => c.text == Local.STR["CardsLabel"]).ConvertAll(c => GUI.controls.IndexOf(c))[1]);
		Assert.Equal("Area", Game.scene);
		Assert.Equal("Popularity", PlayerPrefs.GetString("CurrentAdvisor"));
		Game.Control(Header(dc.popularityCards[0].id));
		// The Area shows only the current advisor's cards.
		Assert.Equal(-1, Game.Find(Header(dc.healthCards[0].id)));
		Game.Click(Local.STR["BackToMap"]);
		Assert.Equal("Region", Game.scene);
	}

	[Fact]
	public void GameMenuTogglesHelpAndQuitsToTheMainMenuStoppingTheRounds()
	{
		NewCampaign();
		Game.Click(Local.STR["GameMenu"]);
		Game.Click(Local.STR["HelpToggleOn"]);
		Assert.True(dc.showingHelp);
		Engine.Run(2);
		Game.Click(Local.STR["GameMenu"]);
		Game.Click(Local.STR["QuitPrompt"]);
		Assert.Equal("MainMenu", Game.scene);
		// Two hundred seconds pass and no round advances, so the quit also stopped the round
		// timer.
		Engine.Run(200);
		Assert.Equal("MainMenu", Game.scene);
		Assert.Equal(0, dc.currentRound);
	}

	[Fact]
	public void EachRegionOfTheMapOpensInTheArea()
	{
		NewCampaign();
		// The two arrays are parallel: each map object name, when hit, stores the region name at
		// the same position under the "Area" key.
		string[] objects = { "FATA", "KyberPakhtunkhwa", "NorthPunjab", "NorthSind", "NorthWestBalochistan", "SouthPunjab", "SouthSind", "SouthWestBalochistan" };
		string[] names = { "F.A.T.A.", "Khyber Pakhtunkhwa", "North Punjab", "North Sindh", "North East Balochistan", "South Punjab", "South Sindh", "South West Balochistan" };
		for (int i = 0; i < objects.Length; i++)
		{
			Game.Do("hit " + objects[i]);
			Assert.Equal("Area", Game.scene);
			Assert.Equal(names[i], PlayerPrefs.GetString("Area"));
			Game.Control(names[i]);
			Game.Click(Local.STR["BackToMap"]);
		}
	}

	[Fact]
	public void AnArmyIsSelectedInItsRectAndMovesOnlyToANeighbourWithThePower()
	{
		NewCampaign();
		Region khyber = dc.GetRegion(RegionID.KHYBER), fata = dc.GetRegion(RegionID.FATA);
		khyber.armies = 3;
		Engine.Step();
		Game.Control("x3");
		Material khyberMap = GameObject.Find("KyberPakhtunkhwa").GetComponent<MeshRenderer>().materials[0];
		Material fataMap = GameObject.Find("FATA").GetComponent<MeshRenderer>().materials[0];
		// The point 632,172 falls in Khyber's army rect. Selecting it turns Khyber's material
		// yellow and its neighbour FATA green.
		ClickMap(632, 172, "KyberPakhtunkhwa");
		Assert.Equal("Region", Game.scene);
		Assert.Equal(new Color(1, 1, 0, 1), khyberMap.color);
		Assert.Equal(new Color(0, 1, 0, 1), fataMap.color);
		Game.Control(Local.STR["MoveArmyCostLabel"]);

		// Clicking a region that is not a neighbour deselects the army without moving it, and
		// Khyber turns white again.
		ClickMap(10, 10, "SouthSind");
		Assert.Equal(3, khyber.armies);
		Assert.Equal(Color.white, khyberMap.color);

		ClickMap(632, 172, "KyberPakhtunkhwa");
		// Moving to FATA takes Khyber from 3 armies to 2 and FATA to 1. Control ends at 40 and 60,
		// and power drops from 790 to 780.
		ClickMap(10, 10, "FATA");
		Assert.Equal(2, khyber.armies);
		Assert.Equal(1, fata.armies);
		Assert.Equal(40, khyber.control);
		Assert.Equal(60, fata.control);
		Assert.Equal(780, dc.data.politicalPower);
	}

	[Fact]
	public void AreaShowsTheRegionAndBrowsesRegionsDistrictsAndCardPages()
	{
		NewCampaign();
		Game.Do("hit FATA");
		Game.Control("F.A.T.A.");
		// Opening FATA selects Khyber as its district.
		Assert.Equal("Khyber", PlayerPrefs.GetString("District"));
		Game.Control(dc.GetRegion(RegionID.FATA).armies + "/" + dc.GetRegion(RegionID.FATA).rebels);
		Game.Click("Orakzai");
		Assert.Equal("Orakzai", PlayerPrefs.GetString("District"));
		// The control just before the Districts label steps to the next region, and the one before
		// that steps back.
		int next = Game.Find(Local.STR["Districts"]) - 1;
		Game.Do("click " + next);
		Assert.NotEqual("F.A.T.A.", PlayerPrefs.GetString("Area"));
		Game.Control(PlayerPrefs.GetString("Area"));
		Game.Do("click " + (next - 1));
		Assert.Equal("F.A.T.A.", PlayerPrefs.GetString("Area"));

		// The card-page buttons sit at x 0 (previous, disabled on the first page) and x 956
		// (next). The second page shows health card 4 and no longer card 0.
		Assert.False(GUI.controls.Find(c => c.kind == "Button" && c.rect.x == 0 && c.rect.y == 540).enabled);
		Game.Do("click " + GUI.controls.FindIndex(c => c.kind == "Button" && c.rect.x == 956 && c.rect.y == 540));
		Game.Control(Header(dc.healthCards[4].id));
		Assert.Equal(-1, Game.Find(Header(dc.healthCards[0].id)));
	}

	[Fact]
	public void PlayingACardOnThePlayFrameAppliesItAndADisabledCardCannotBePlayed()
	{
		NewCampaign();
		Game.Do("hit FATA");
		District khyber = dc.GetDistrict(DistrictID.KHYBER);
		// FOOD_SMALL adds 20 to Khyber's food (25 to 45), sets FATA's health to 53 and costs 30
		// power (790 to 760).
		PlayCard(CardID.FOOD_SMALL);
		Assert.Equal(25 + 20, khyber.foodStorage);
		Assert.Equal(53, dc.GetRegion(RegionID.FATA).health);
		Assert.Equal(790 - 30, dc.data.politicalPower);

		// Before any flood, REBUILD_HOUSES is disabled, and dragging it changes nothing.
		Assert.False(Game.Control(Header(CardID.REBUILD_HOUSES)).enabled);
		PlayCard(CardID.REBUILD_HOUSES);
		Assert.Equal(760, dc.data.politicalPower);

		// 29 is one below FOOD_SMALL's cost of 30, so the card turns disabled and playing it has
		// no effect.
		dc.data.politicalPower = 29;
		Engine.Step();
		Assert.False(Game.Control(Header(CardID.FOOD_SMALL)).enabled);
		PlayCard(CardID.FOOD_SMALL);
		Assert.Equal(45, khyber.foodStorage);
		Assert.Equal(29, dc.data.politicalPower);
	}

	[Fact]
	public void NextRoundFightsUpdatesAndShowsTheNewspaperWhoseDaysCanBeBrowsed()
	{
		NewCampaign();
		Region fata = dc.GetRegion(RegionID.FATA);
		// Two armies against one rebel: after the round, one army is left and one rebel is counted
		// as killed.
		fata.armies = 2;
		fata.rebels = 1;
		Engine.Step();
		NextRoundToNewspaper();
		Assert.Equal(1, fata.armies);
		Assert.Equal(1, fata.rebelsKilled);
		Assert.Equal(1, dc.currentRound);
		Game.Control("13 " + Local.STR["DaysToElection"]);
		Game.Control(Local.STR[dc.GetArticleInHistory(1, 1).headline]);
		Game.Control(Local.STR[dc.GetArticleInHistory(1, 2).content]);
		// The first day has no previous day.
		Assert.False(Game.Control(Local.STR["PreviousDay"]).enabled);
		CloseNewspaper();

		NextRoundToNewspaper();
		Game.Control("12 " + Local.STR["DaysToElection"]);
		// Browsing goes back to day 13, then forward to 12, the latest, where NextDay is disabled.
		Game.Click(Local.STR["PreviousDay"]);
		Game.Control("13 " + Local.STR["DaysToElection"]);
		Game.Control(Local.STR[dc.GetArticleInHistory(1, 1).headline]);
		Game.Click(Local.STR["NextDay"]);
		Game.Control("12 " + Local.STR["DaysToElection"]);
		Assert.False(Game.Control(Local.STR["NextDay"]).enabled);
		CloseNewspaper();
		Assert.Equal(2, dc.currentRound);
	}

	static bool FloodShown(string plane)
	{
		// A flood plane counts as shown exactly when its MeshRenderer is enabled.
		return ((Renderer)GameObject.Find(plane).GetComponent(typeof(MeshRenderer))).enabled;
	}

	[Fact]
	public void TheMapShowsTheFloodPlaneOfEachFloodedRegionOnly()
	{
		NewCampaign();
		NextRoundToNewspaper();
		CloseNewspaper();
		// After round 1, the Khyber region is flooded and only its plane shows. Flooding the
		// districts Khyber and Awaran then lights the FATA and South Balochistan planes on the
		// next frame.
		Assert.True(dc.GetRegion(RegionID.KHYBER).isFlooded);
		Assert.False(dc.GetRegion(RegionID.PUNJABNORTH).isFlooded);
		Assert.True(FloodShown("KhyberFlood"));
		Assert.False(FloodShown("NorthPunjabFlood"));
		Assert.False(FloodShown("FATAFlood"));
		Assert.False(FloodShown("SouthBaloFlood"));
		dc.GetDistrict(DistrictID.KHYBER).flooded = true;
		dc.GetDistrict(DistrictID.AWARAN).flooded = true;
		Engine.Step();
		Assert.True(FloodShown("FATAFlood"));
		Assert.True(FloodShown("SouthBaloFlood"));
	}

	[Fact]
	public void TheRoundTimerRunsOutButWaitsWhileATutorialIsOpen()
	{
		NewCampaign(true);
		string tutorial = Local.STR["Tutorial_Region_Intro"];
		Game.Control(tutorial);
		float timeLeft = dc.timeLeftPercentile;
		// While the tutorial is open, 200 seconds pass without the timer moving.
		Engine.Run(200);
		Assert.Equal("Region", Game.scene);
		Assert.Equal(timeLeft, dc.timeLeftPercentile);
		// The control after the tutorial text closes it.
		Game.Do("click " + (Game.Find(tutorial) + 1));
		Assert.Equal(-1, Game.Find(tutorial));
		// Once the tutorial is closed, the timer bar shows red after 150 seconds, and the round-1
		// newspaper must follow within 40 more.
		Engine.Run(150);
		Assert.True(Game.Find("RedTimer") >= 0, "the timer bar did not turn red near the end");
		RunUntil("Newspaper", 40);
		Assert.Equal(1, dc.currentRound);
	}

	[Fact]
	public void AfterTheLastRoundTheEndingShowsTheResultStatisticsAndPlayAgainStartsAfresh()
	{
		NewCampaign();
		int elected;
		// The Steam stat is read before and after, so the test checks that a win adds exactly one
		// election.
		Steamworks.SteamUserStats.GetStat("Elected_Count", out elected);
		// By the rule the name states, this gives 100 − 0 − 0 + 0 = 100, a sure win. Popularity
		// 100 also unlocks Achievement_MisterPopular.
		PlayAllRounds(() => SetEndFigures(100, 50, 50, 0));
		Game.Control(Local.STR["WinHeader"]);
		Game.Control(dc.data.deathToll.ToString());
		int electedNow;
		Steamworks.SteamUserStats.GetStat("Elected_Count", out electedNow);
		Assert.Equal(elected + 1, electedNow);
		bool popular;
		Steamworks.SteamUserStats.GetAchievement("Achievement_MisterPopular", out popular);
		Assert.True(popular);

		Game.Click(Local.STR["Statistics"]);
		Assert.Equal("Statistics", Game.scene);
		Game.Control(dc.data.refugees.ToString("N0"));
		Game.Control(Local.STR["RebelsKilledLabel"]);
		Game.Click(Local.STR["BackToEnd"]);
		Assert.Equal("Ending", Game.scene);
		Game.Click(Local.STR["PlayAgain"]);
		Assert.Equal("MainMenu", Game.scene);
		// A fresh campaign after Play Again starts again at round 0 with 790 power and no
		// refugees.
		Game.Click(Local.STR["Play_DemoVersion"]);
		Game.Click(Local.STR["StartYourCampaign"]);
		Assert.Equal(0, dc.currentRound);
		Assert.Equal(790, dc.data.politicalPower);
		Assert.Equal(0, dc.data.refugees);
	}

	// ---- The rules they rest on

	[Fact]
	public void UseCardPaysItsCostAndAppliesItsEffectToTheChosenRegionAndDistrict()
	{
		NewCampaign();
		// UseCard takes its target region and district from these PlayerPrefs keys.
		PlayerPrefs.SetString("Area", "F.A.T.A.");
		PlayerPrefs.SetString("District", "Orakzai");
		Region fata = dc.GetRegion(RegionID.FATA);
		District orakzai = dc.GetDistrict(DistrictID.ORAKZAI);
		int power = dc.data.politicalPower;

		// ARMY is paid for by its card cost and leaves FATA with 2 armies and control 60.
		dc.UseCard(CardID.ARMY);
		Assert.Equal(power - dc.GetCard(CardID.ARMY).cost, dc.data.politicalPower);
		Assert.Equal(2, fata.armies);
		Assert.Equal(60, fata.control);

		// An IDP camp adds a camp to Orakzai and raises both the region's and the district's
		// popularity to 53.
		dc.UseCard(CardID.IDP_CAMP);
		Assert.Equal(1, orakzai.camps);
		Assert.Equal(53, fata.popularity);
		Assert.Equal(53, orakzai.popularity);

		// CORRUPTION with 3 rebels wipes out both armies and all three rebels, counts them as
		// killed, sets control to 66 and drops popularity from 53 to 38.
		fata.rebels = 3;
		dc.UseCard(CardID.CORRUPTION);
		Assert.Equal(0, fata.armies);
		Assert.Equal(0, fata.rebels);
		Assert.Equal(2, fata.armiesKilled);
		Assert.Equal(3, fata.rebelsKilled);
		Assert.Equal(66, fata.control);
		Assert.Equal(38, fata.popularity);

		int generation = orakzai.politicalPowerGeneration;
		// LOCAL_SUPPORTER lowers Orakzai's power generation by 5 and raises the UN relation from
		// 65 to 70, while India stays at 30.
		dc.UseCard(CardID.LOCAL_SUPPORTER);
		Assert.Equal(generation - 5, orakzai.politicalPowerGeneration);
		Assert.Equal(65 + 5, dc.GetForeignRelation(ForeignRelationID.UN).relation);
		Assert.Equal(30, dc.GetForeignRelation(ForeignRelationID.INDIA).relation);

		// FR_FOOD_SMALL is used from a count: one copy is added, and using it brings the count
		// back to 0 while adding 20 food.
		dc.AdjustCardCount(CardID.FR_FOOD_SMALL, 1);
		int food = orakzai.foodStorage;
		dc.UseCard(CardID.FR_FOOD_SMALL);
		Assert.Equal(0, dc.GetCard(CardID.FR_FOOD_SMALL).count);
		Assert.Equal(food + 20, orakzai.foodStorage);
	}

	[Fact]
	public void CardsAreRefusedWhereTheyCannotBeUsedOrAfforded()
	{
		NewCampaign();
		Region fata = dc.GetRegion(RegionID.FATA);
		District khyber = dc.GetDistrict(DistrictID.KHYBER);
		// Before any flood, cholera or refugees, these six cards are refused in FATA's Khyber
		// district. NUKE is refused with the FATA region but allowed with the Khyber region.
		foreach (CardID id in new[] { CardID.REBUILD_HOUSES, CardID.LOGISTICS, CardID.POP_8, CardID.LOOTERS, CardID.CHOLERA_MEDS, CardID.GUIDED_TOUR })
			Assert.False(dc.CardCanBeUsed(dc.GetCard(id), fata, khyber), id + " is usable");
		Assert.True(dc.CardCanBeUsed(dc.GetCard(CardID.FLOOD_WARNING), fata, khyber));
		Assert.False(dc.CardCanBeUsed(dc.GetCard(CardID.NUKE), fata, khyber));
		Assert.True(dc.CardCanBeUsed(dc.GetCard(CardID.NUKE), dc.GetRegion(RegionID.KHYBER), khyber));

		// Once Khyber is flooded, has cholera and holds refugees, five of the cards become usable
		// and FLOOD_WARNING is refused. GUIDED_TOUR also needs a camp and is refused again at
		// 250,000 refugees in camps.
		khyber.flooded = true;
		khyber.cholera = true;
		khyber.refugees = 1000;
		foreach (CardID id in new[] { CardID.REBUILD_HOUSES, CardID.LOGISTICS, CardID.POP_8, CardID.LOOTERS, CardID.CHOLERA_MEDS })
			Assert.True(dc.CardCanBeUsed(dc.GetCard(id), fata, khyber), id + " is not usable");
		Assert.False(dc.CardCanBeUsed(dc.GetCard(CardID.FLOOD_WARNING), fata, khyber));
		Assert.False(dc.CardCanBeUsed(dc.GetCard(CardID.GUIDED_TOUR), fata, khyber));
		khyber.camps = 1;
		Assert.True(dc.CardCanBeUsed(dc.GetCard(CardID.GUIDED_TOUR), fata, khyber));
		khyber.refugeesInCamps = 250000;
		Assert.False(dc.CardCanBeUsed(dc.GetCard(CardID.GUIDED_TOUR), fata, khyber));

		// A card is affordable with power equal to its cost, and not with one less.
		dc.data.politicalPower = dc.GetCard(CardID.FOOD_LARGE).cost;
		Assert.True(dc.CanAffordCard(CardID.FOOD_LARGE));
		dc.data.politicalPower--;
		Assert.False(dc.CanAffordCard(CardID.FOOD_LARGE));
	}

	[Fact]
	public void MoveArmyCostsTenPowerAndShiftsControlUnlessItCannot()
	{
		NewCampaign();
		Region from = dc.GetRegion(RegionID.NORTHSINDH), to = dc.GetRegion(RegionID.SOUTHSINDH);
		// Moving is refused with no army, to the same region, to NONE, or with 9 power, one below
		// the cost of 10; a refusal changes neither armies nor power.
		Assert.False(dc.MoveArmy(RegionID.NORTHSINDH, RegionID.SOUTHSINDH));
		from.armies = 1;
		Assert.False(dc.MoveArmy(RegionID.NORTHSINDH, RegionID.NORTHSINDH));
		Assert.False(dc.MoveArmy(RegionID.NORTHSINDH, RegionID.NONE));
		dc.data.politicalPower = 9;
		Assert.False(dc.MoveArmy(RegionID.NORTHSINDH, RegionID.SOUTHSINDH));
		Assert.Equal(1, from.armies);
		Assert.Equal(9, dc.data.politicalPower);

		dc.data.politicalPower = 10;
		// With exactly 10 power the move succeeds and leaves 0.
		Assert.True(dc.MoveArmy(RegionID.NORTHSINDH, RegionID.SOUTHSINDH));
		Assert.Equal(0, dc.data.politicalPower);
		Assert.Equal(0, from.armies);
		Assert.Equal(1, to.armies);
		Assert.Equal(40, from.control);
		Assert.Equal(60, to.control);
	}

	[Fact]
	public void UpdateDataFloodsTheDistrictsOfTheRoundFeedsAndCollectsPower()
	{
		NewCampaign();
		District kohistan = dc.GetDistrict(DistrictID.KOHISTAN), swat = dc.GetDistrict(DistrictID.SWAT), khyber = dc.GetDistrict(DistrictID.KHYBER);
		khyber.foodStorage = 0;
		// Khyber is starved, and FATA's control is set to 100 so that it feeds Khyber's base
		// popularity.
		dc.GetRegion(RegionID.FATA).control = 100;
		NextRoundToNewspaper();
		// This round collects 210 power.
		Assert.Equal(790 + 210, dc.data.politicalPower);

		// Kohistan floods in round 1: 32% of its 55 food is lost, then 10 is eaten; about 32% of its people flee.
		Assert.True(kohistan.flooded);
		// 32% of 55 is 17.6, taken as 18. The remaining 37, less 10 eaten, leaves 27.
		Assert.Equal(55 - 18 - 10, kohistan.foodStorage);
		// The range, 29.5% to 34.5% of Kohistan's 475,000 people, gives the refugee count room
		// around 32%.
		Assert.InRange(kohistan.refugees, 475000 * 29.5 / 100, 475000 * 34.5 / 100);
		Assert.Equal(55, kohistan.health);
		// Swat floods in round 2; Khyber, without food for its 550,000 people, loses health and 5 popularity,
		// and gains the base popularity of FATA's control and health (100 / 5 + 50 / 5).
		Assert.False(swat.flooded);
		Assert.Equal(100 - 30, swat.foodStorage);
		Assert.Equal(45, khyber.health);
		// 50, minus 5 for hunger, plus 20 + 10 from FATA, gives 75.
		Assert.Equal(50 - 5 + 30, khyber.popularity);
		Assert.Equal(0, khyber.foodStorage);
		// A region's refugees are the sum of its districts' refugees, and so far only Kohistan's
		// count reaches the campaign total.
		Assert.Equal(kohistan.refugees + swat.refugees + dc.GetDistrict(DistrictID.HARIPUR).refugees, dc.GetRegion(RegionID.KHYBER).refugees);
		Assert.Equal(kohistan.refugees, dc.data.refugees);

		CloseNewspaper();
		int refugees = kohistan.refugees;
		NextRoundToNewspaper();
		// A flooded district keeps losing about a tenth of that share each round, and no more food to the flood.
		Assert.InRange(kohistan.refugees - refugees, (475000 - refugees) * 0.029, (475000 - refugees) * 0.035);
		Assert.Equal(27 - 10, kohistan.foodStorage);
		Assert.True(swat.flooded);
	}

	[Fact]
	public void TheWinChanceIsPopularityLessTheControlShortfallAndAQuarterOfTheHealthShortfallPlusAPointPerHundredPower()
	{
		// Health below 50 lowers the chance: 12 - (0 + 50 / 4) + 0 rounds up to 0, a sure loss; the seeded roll would win
		// the 25 that adding the shortfall gives.
		NewCampaign(seed: "1");
		PlayAllRounds(() => SetEndFigures(12, 50, 0, 0));
		Game.Control(Local.STR["LostHeader"]);
		// A Win value of 0 records the loss.
		Assert.Equal(0, PlayerPrefs.GetInt("Win"));
	}

	[Fact]
	public void AWindowShownByAButtonOfAnotherBlockJoinsAfterThatGUIPass()
	{
		NewCampaign();
		// The button's handler opens a notification in the middle of another block's GUI pass. The
		// click must log no exception, and the new window must appear afterwards.
		GUIController.get.ShowBlock(delegate { if (GUILayout.Button("More")) GUIController.get.ShowNotification("Second"); }, 0f);
		Engine.Run(0.5f);
		Assert.DoesNotContain("Exception", Game.Log(() => Game.Click("More")));
		Game.Control("Second");
	}
}
