/*
 * Checks the four advisor screens and the foreign relations rules by driving the game the way a
 * player would. Each screen test starts a campaign through Campaign, reads what was drawn from
 * GUI.controls and sends clicks by a control's index in that list. Table rows are found by the
 * vertical position of the label that holds the row's name. The last tests set game data directly,
 * mostly after Engine.Reset, and call RelationsController without going through the screens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

/// <summary>The advisor screens (Health, Popularity, Military, ForeignRelations) and the foreign relations rules.</summary>
public class AdvisorTests
{
	/// <summary>From the intro (opened directly, behind the menu's demo check) into the campaign with the help turned off.</summary>
	static void Campaign(string seed = null)
	{
		// The seed is passed on so that a test can rely on a fixed draw, as the demand test does
		// with "2".
		Game.Start("Init", seed: seed);
		Game.Click("ToggleOff");
		Game.Click(Local.STR["StartYourCampaign"]);
		Assert.Equal("Region", Game.scene);
	}

	/// <summary>Clicks the n-th button (from 0) with that text, e.g. the third advisor's Stats button.</summary>
	static void Click(string text, int n)
	{
		// The indices are positions in GUI.controls, which is the number the click command takes.
		// Only Button controls count, so labels with the same text are skipped. For example,
		// Click(Stats, 3) picks the fourth Stats button.
		List<int> found = Enumerable.Range(0, GUI.controls.Count).Where(i => GUI.controls[i].text == text && GUI.controls[i].kind == "Button").ToList();
		// The failure message includes the drawn screen, so a missing button shows what was there
		// instead.
		Assert.True(found.Count > n, "no button \"" + text + "\" #" + n + " in\n" + Host.Screen());
		Game.Do("click " + found[n]);
	}

	/// <summary>The texts drawn on the table row that starts with that name.</summary>
	static List<string> Row(string name)
	{
		// A row is every control whose top lies from 1 above to 2 below the name label's top. For
		// a name at y 100, that is 99 to 102, so texts drawn slightly lower on the same line still
		// count.
		float y = Game.Control(name).rect.y;
		return GUI.controls.Where(c => c.rect.y >= y - 1 && c.rect.y <= y + 2).Select(c => c.text).ToList();
	}

	static GUI.Control RowButton(string name, string text)
	{
		float y = Game.Control(name).rect.y;
		// First throws when no button of that text lies within 2 of the row, so a missing row
		// button fails the test here.
		return GUI.controls.First(c => c.kind == "Button" && c.text == text && Math.Abs(c.rect.y - y) <= 2);
	}

	static void ClickRow(string name, string text)
	{
		Game.Do("click " + GUI.controls.IndexOf(RowButton(name, text)));
	}

	/// <summary>Holds the card with that header, moves the mouse onto the play frame, lets go and waits for the stamp to go.</summary>
	static void Play(string header)
	{
		// A card is its RepeatButton followed by its topic, cost and header labels.
		int card = Enumerable.Range(0, GUI.controls.Count).FirstOrDefault(i => GUI.controls[i].kind == "RepeatButton"
			&& GUI.controls.Skip(i + 1).Take(3).Any(c => c.text == Local.STR[header]), -1);
		// Because FirstOrDefault falls back to -1, a missing card reaches this assertion instead
		// of holding control 0.
		Assert.True(card >= 0, "no card " + header + " in\n" + Host.Screen());
		Game.Do("hold " + card);
		Rect frame = Game.Control(Local.STR["CardPlacementArea"]).rect;
		// Invariant culture keeps the coordinates written with a dot whatever the machine's
		// culture. The point is the centre of the play frame.
		Game.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "mouse {0} {1}", frame.x + frame.width / 2, frame.y + frame.height / 2));
		Game.Do("release");
		Game.Do("wait 1");
	}

	static ForeignRelation France
	{
		// This is read on each use, so assertions see the relation's current state.
		get { return DataController.get.GetForeignRelation(ForeignRelationID.FRANCE); }
	}

	static string Stats { get { return Local.STR["StatsLabel"]; } }

	[Fact]
	public void HealthScreenListsTheRegionsFiguresAndGoOpensTheRegion()
	{
		Campaign();
		Click(Stats, 0);
		Assert.Equal("Health", Game.scene);
		// Cholera is set after the screen opens, and the short wait lets the screen draw again
		// before the rows are read.
		DataController.get.GetRegion(RegionID.FATA).cholera = true;
		Game.Do("wait 0.1");
		Game.Control(Local.STR["HealthAdvisorLeftInfoAreaText"]);
		Game.Control(Local.STR["HealthAdvisorRightInfoAreaText"]);
		foreach (Region region in DataController.get.data.regions)
		{
			List<string> row = Row(Local.STR[region.regionID.ToString()]);
			// A row shows its districts' food storage joined by slashes: three districts holding
			// 10, 20 and 30 show "10/20/30".
			Assert.Contains(string.Join("/", region.districts.Select(d => d.foodStorage)), row);
			// Only the FATA row may show the cholera icon, which is matched by its name.
			Assert.Equal(region.regionID == RegionID.FATA, row.Contains(Styles.get.choleraIcon.name));
		}
		ClickRow(Local.STR["FATA"], Local.STR["Go"]);
		Assert.Equal("Area", Game.scene);
		// Go stores the region's display name under the Area key.
		Assert.Equal("F.A.T.A.", PlayerPrefs.GetString("Area"));
	}

	[Fact]
	public void PopularityScreenFromThePortraitListsFloodRisksRefugeesAndCampsAndGoOpensTheRegion()
	{
		Campaign();
		Click("", 1); // the Popularity advisor's portrait
		Assert.Equal("Popularity", Game.scene);
		Region sindh = DataController.get.GetRegion(RegionID.SOUTHSINDH);
		// The two figures differ so that each can be found as its own text in the row.
		sindh.refugees = 120000;
		sindh.campCapacityLeft = 130000;
		Game.Do("wait 0.1");
		Game.Control(Local.STR["PopularityAdvisorLeftInfoAreaText"]);
		List<string> row = Row(Local.STR["SOUTHSINDH"]);
		Assert.Contains(string.Join("/", sindh.districts.Select(d => d.floodRisk)), row);
		Assert.Contains("120000", row);
		Assert.Contains("130000", row);
		ClickRow(Local.STR["SOUTHSINDH"], Local.STR["Go"]);
		Assert.Equal("Area", Game.scene);
		Assert.Equal("South Sindh", PlayerPrefs.GetString("Area"));
	}

	[Fact]
	public void MilitaryScreenListsArmiesRebelsAndRebelsKilledAndGoOpensTheRegion()
	{
		Campaign();
		Click(Stats, 2);
		Assert.Equal("Military", Game.scene);
		Region balo = DataController.get.GetRegion(RegionID.NORTHBALO);
		balo.armies = 2;
		balo.rebels = 3;
		balo.rebelsKilled = 4;
		Game.Do("wait 0.1");
		Game.Control(Local.STR["MilitaryAdvisorRightInfoAreaText"]);
		// The three values are single characters, so filtering on length drops the row's other
		// texts. The order checks that armies, rebels and rebels killed are drawn in that
		// sequence.
		Assert.Equal(new[] { "2", "3", "4" }, Row(Local.STR["NORTHBALO"]).Where(t => t.Length == 1).ToArray());
		ClickRow(Local.STR["NORTHBALO"], Local.STR["Go"]);
		Assert.Equal("Area", Game.scene);
		Assert.Equal("North East Balochistan", PlayerPrefs.GetString("Area"));
	}

	[Fact]
	public void PleaTakesTenPowerAndGivesAPromiseAndDemandThatInfoShows()
	{
		Campaign();
		Click(Stats, 3);
		Assert.Equal("ForeignRelations", Game.scene);
		// The UN gets no row on this screen.
		Assert.Equal(-1, Game.Find(Local.STR["UN"]));
		string plea = Local.STR["RelationsUsePP"];
		Assert.False(RowButton(Local.STR["INDIA"], plea).enabled);
		Assert.Contains("60%", Row(Local.STR["FRANCE"]));

		int power = DataController.get.data.politicalPower;
		ClickRow(Local.STR["FRANCE"], plea);
		// A plea costs 10 political power.
		Assert.Equal(power - 10, DataController.get.data.politicalPower);
		Assert.True(France.hasPlea);
		Assert.Contains(France.promiseShort, Row(Local.STR["FRANCE"]));
		Assert.Contains(France.demandShort, Row(Local.STR["FRANCE"]));
		Game.Control(France.promise);
		Game.Control(France.demand);

		// Leaving the screen and coming back closes the open plea info, so the demand text is gone
		// until Info is clicked.
		Click(Stats, 0);
		Click(Stats, 3);
		Assert.Equal(-1, Game.Find(France.demand));
		// Nine is one below the plea's cost, so after the redraw every plea button is disabled.
		DataController.get.data.politicalPower = 9;
		Game.Do("wait 0.1");
		Assert.All(GUI.controls.Where(c => c.text == plea), c => Assert.False(c.enabled));
		ClickRow(Local.STR["FRANCE"], Local.STR["Info"]);
		Game.Control(France.promise);
		Game.Control(France.demand);
	}

	[Fact]
	public void PlayingTheDemandedCardsLetsCollectGiveTheRewardCardAndTheTenthPleaUnlocksTheAchievement()
	{
		Campaign("2");
		Click(Stats, 3);
		ClickRow(Local.STR["FRANCE"], Local.STR["RelationsUsePP"]);
		// The seeded draw: France (Medium) asks for two Clean closet cards and promises a food storage.
		Assert.Equal(DemandType.CARD_CLEAN_CLOSET, France.currentDemand);
		Assert.Equal(PromiseType.FR_STORAGE, France.currentPromise);
		Assert.False(RowButton(Local.STR["FRANCE"], Local.STR["Collect"]).enabled);

		// The third Cards button opens the Area scene, where the demanded cards are played.
		Click(Local.STR["CardsLabel"], 2);
		Assert.Equal("Area", Game.scene);
		string header = DataController.get.GetCard(CardID.CLEAN_CLOSET).header;
		Play(header);
		// One card is not enough at Medium, which asks for two; the second play meets the demand.
		Assert.False(RelationsController.get.DemandFulfilled(France));
		Play(header);
		Assert.True(RelationsController.get.DemandFulfilled(France));

		Click(Stats, 3);
		int relation = France.relation;
		// Nine plus the plea collected below makes ten, which should unlock the achievement. It is
		// read first to prove that this collect unlocks it.
		DataController.get.data.numPleasFulfilled = 9;
		bool achieved;
		SteamUserStats.GetAchievement("Achievement_TenPleas", out achieved);
		Assert.False(achieved);
		ClickRow(Local.STR["FRANCE"], Local.STR["Collect"]);
		// Collecting raises the relation by 5 and grants one promised storage card.
		Assert.Equal(relation + 5, France.relation);
		Assert.Equal(1, DataController.get.GetCard(CardID.FR_STORAGE).count);
		Assert.False(France.hasPlea);
		// Once the plea is cleared, both the promise and the demand columns show "-".
		Assert.Equal(new[] { "-", "-" }, Row(Local.STR["FRANCE"]).Where(t => t == "-").ToArray());
		Assert.Equal(10, DataController.get.data.numPleasFulfilled);
		SteamUserStats.GetAchievement("Achievement_TenPleas", out achieved);
		Assert.True(achieved);

		// The foreign relations Cards button blinks until it is clicked.
		Assert.True(InfoController.get.IsVariableSet("Blink_FRCardsButton"));
		Click(Local.STR["CardsLabel"], 3);
		Assert.Equal("Area", Game.scene);
		Assert.False(InfoController.get.IsVariableSet("Blink_FRCardsButton"));
	}

	[Fact]
	public void RelationsCardPageShowsTheRewardCountsAndPlaysThem()
	{
		Campaign();
		// Two extra cards make the page show "x2", which drops to "x1" after one is played.
		DataController.get.AdjustCardCount(CardID.FR_FOOD_SMALL, 2);
		Click(Local.STR["CardsLabel"], 3);
		Assert.Equal("Area", Game.scene);
		Game.Control("x2");
		District district = DataController.get.GetRegion(RegionID.KHYBER).districts[0];
		int food = district.foodStorage;
		Play(DataController.get.GetCard(CardID.FR_FOOD_SMALL).header);
		Assert.Equal(1, DataController.get.GetCard(CardID.FR_FOOD_SMALL).count);
		// Playing the card adds 20 to the first Khyber district's food storage.
		Assert.Equal(food + 20, district.foodStorage);
		Game.Control("x1");
		Assert.False(Game.Control(Local.STR[DataController.get.GetCard(CardID.FR_FOOD_LARGE).header]).enabled);
	}

	[Fact]
	public void RelationStatusBandsStartAt30And70()
	{
		// Each band starts at its lower bound: 29 is Low, 30 to 69 is Medium and 70 is High.
		Assert.Equal(ForeignRelationStatus.Low, new ForeignRelation(ForeignRelationID.UK, 29).status);
		Assert.Equal(ForeignRelationStatus.Medium, new ForeignRelation(ForeignRelationID.UK, 30).status);
		Assert.Equal(ForeignRelationStatus.Medium, new ForeignRelation(ForeignRelationID.UK, 69).status);
		Assert.Equal(ForeignRelationStatus.High, new ForeignRelation(ForeignRelationID.UK, 70).status);
	}

	[Fact]
	public void AssignNewPleaDrawsEachDemandOnceBeforeRepeatingAndSetsItsTargetFromNow()
	{
		Engine.Reset();
		Data data = DataController.get.data;
		// Each demand's target is checked against these starting values. For example, control 40
		// gives a target of 45, and a death toll of 50 gives 1050.
		data.popularity = 97;
		data.control = 40;
		data.health = 3;
		data.rebelsKilled = 7;
		data.refugees = 1000;
		data.deathToll = 50;
		foreach (AdvisorCard card in DataController.get.controlCards.Concat(DataController.get.healthCards).Concat(DataController.get.popularityCards))
			card.totalUses = 4;
		ForeignRelation relation = new ForeignRelation(ForeignRelationID.USA, 0);
		HashSet<DemandType> drawn = new HashSet<DemandType>();
		// The relation steps by 5 from 0 to 90, so draws 0 to 5 are Low, 6 to 13 Medium and 14 to
		// 18 High.
		for (int i = 0; i < 19; i++)
		{
			relation.relation = i * 5;
			RelationsController.get.AssignNewPlea(relation);
			// HashSet.Add returns false for a repeat, so a demand drawn twice fails here.
			Assert.True(drawn.Add(relation.currentDemand), relation.currentDemand + " drawn twice");
			Assert.True(relation.hasPlea);
			switch (relation.currentDemand)
			{
				case DemandType.POPULARITY: Assert.Equal(100, relation.demandTarget); break;
				case DemandType.CONTROL: Assert.Equal(45, relation.demandTarget); break;
				case DemandType.HEALTH: Assert.Equal(0, relation.demandTarget); break;
				case DemandType.REBELS: Assert.Equal(12, relation.demandTarget); break;
				case DemandType.REFUGEES: Assert.Equal(3000, relation.demandTarget); break;
				case DemandType.DEATHS: Assert.Equal(1050, relation.demandTarget); break;
				default:
					AdvisorCard card = DataController.get.GetCard(RelationsController.get.DemandToCard(relation.currentDemand));
					// The number of cards required depends on the band: High asks for 3, Medium
					// for 2 and Low for 1.
					int required = relation.status == ForeignRelationStatus.High ? 3 : relation.status == ForeignRelationStatus.Medium ? 2 : 1;
					Assert.Equal(4 + required, card.lastUseCountBase);
					Assert.Equal(required, DataController.get.GetCardDemandDifference(relation.currentDemand));
					break;
			}
		}
		// Neither of these appears among the 19 draws, so neither is in the pool.
		Assert.DoesNotContain(DemandType.CARD_NUKE_INSPECT, drawn);
		Assert.DoesNotContain(DemandType.NONE, drawn);
		// With the pool used up it starts over.
		RelationsController.get.AssignNewPlea(relation);
		Assert.Contains(relation.currentDemand, drawn);
	}

	[Fact]
	public void DemandFulfilledComparesTheLiveValueWithTheTargetForEachKind()
	{
		Engine.Reset();
		Data data = DataController.get.data;
		// With no demand set, the plea counts as unfulfilled and its text is "-".
		ForeignRelation relation = new ForeignRelation(ForeignRelationID.UK, 50) { demandTarget = 10 };
		Assert.False(RelationsController.get.DemandFulfilled(relation));
		Assert.Equal("-", relation.demand);
		var rising = new (DemandType demand, Action<int> set)[] {
			(DemandType.POPULARITY, v => data.popularity = v), (DemandType.CONTROL, v => data.control = v),
			(DemandType.REBELS, v => data.rebelsKilled = v), (DemandType.REFUGEES, v => data.refugees = v), (DemandType.DEATHS, v => data.deathToll = v) };
		foreach (var kind in rising)
		{
			relation.currentDemand = kind.demand;
			// A rising demand is met once the live value reaches the target: 9 fails and 10
			// passes.
			kind.set(9);
			Assert.False(RelationsController.get.DemandFulfilled(relation), kind.demand.ToString());
			kind.set(10);
			Assert.True(RelationsController.get.DemandFulfilled(relation), kind.demand.ToString());
			// The demand text is the entry keyed by demand name plus "_UK", formatted with the
			// target.
			Assert.Equal(string.Format(Local.STR[kind.demand + "_UK"], 10), relation.demand);
		}
		// Health is asked to fall to the target.
		relation.currentDemand = DemandType.HEALTH;
		// Health works the other way: 11 is above the target of 10 and fails, while 10 passes.
		data.health = 11;
		Assert.False(RelationsController.get.DemandFulfilled(relation));
		data.health = 10;
		Assert.True(RelationsController.get.DemandFulfilled(relation));

		foreach (DemandType demand in Enum.GetValues(typeof(DemandType)))
		{
			// Only card demands are checked in this loop; the value demands were covered above.
			if (!RelationsController.get.IsCardDemand(demand))
				continue;
			relation.currentDemand = demand;
			AdvisorCard card = DataController.get.GetCard(RelationsController.get.DemandToCard(demand));
			// Each card demand is named "CARD_" followed by the id of its card.
			Assert.Equal("CARD_" + card.id, demand.ToString());
			DataController.get.SetCardTarget(card.id, 1);
			Assert.False(RelationsController.get.DemandFulfilled(relation), demand.ToString());
			Assert.Equal(string.Format(Local.STR[demand + "_UK_Short"], 1), relation.demandShort);
			// One more use than the target of 1 set just above fulfils the demand and leaves a
			// difference of 0.
			card.totalUses++;
			Assert.True(RelationsController.get.DemandFulfilled(relation), demand.ToString());
			Assert.Equal(0, DataController.get.GetCardDemandDifference(demand));
		}
	}

	[Fact]
	public void ApplyPromiseGrantsThePromisedCardUpTo99AndClearsThePlea()
	{
		Engine.Reset();
		ForeignRelation relation = new ForeignRelation(ForeignRelationID.CHINA, 75);
		foreach (PromiseType promise in Enum.GetValues(typeof(PromiseType)))
		{
			if (promise == PromiseType.NONE)
				continue;
			// Each promise is named after the card it grants.
			AdvisorCard card = DataController.get.GetCard((CardID)Enum.Parse(typeof(CardID), promise.ToString()));
			// FR_8 starts at 99 to show the count stays capped there. Every other card starts at 1
			// and should end at 2.
			card.count = promise == PromiseType.FR_8 ? 99 : 1;
			relation.currentPromise = promise;
			// A demand is set first, so the test can see the plea being cleared.
			relation.currentDemand = DemandType.CARD_TAX;
			Assert.Equal(Local.STR[promise.ToString()], relation.promise);
			RelationsController.get.ApplyPromise(relation);
			Assert.Equal(promise == PromiseType.FR_8 ? 99 : 2, card.count);
			Assert.False(relation.hasPlea);
			Assert.Equal("-", relation.promiseShort);
			Assert.Equal("-", relation.demandShort);
		}
	}
}
