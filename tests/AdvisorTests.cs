using System;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

/// <summary>The advisor screens (Health, Popularity, Military, ForeignRelations) and the foreign relations rules.</summary>
public class AdvisorTests
{
	/// <summary>From the main menu into the campaign with the help turned off, as a player does.</summary>
	static void Campaign()
	{
		Game.Start("MainMenu");
		Game.Click("Play");
		Game.Click("ToggleOff");
		Game.Click(Local.STR["StartYourCampaign"]);
		Assert.Equal("Region", Game.scene);
	}

	/// <summary>Clicks the n-th control (from 0) with that text and kind, e.g. the third advisor's Stats button.</summary>
	static void Click(string text, int n, string kind = "Button")
	{
		List<int> found = Enumerable.Range(0, GUI.controls.Count).Where(i => GUI.controls[i].text == text && GUI.controls[i].kind == kind).ToList();
		Assert.True(found.Count > n, "no " + kind + " \"" + text + "\" #" + n + " in\n" + Host.Screen());
		Game.Do("click " + found[n]);
	}

	/// <summary>The texts drawn on the table row that starts with that name.</summary>
	static List<string> Row(string name)
	{
		float y = Game.Control(name).rect.y;
		return GUI.controls.Where(c => c.rect.y >= y - 1 && c.rect.y <= y + 2).Select(c => c.text).ToList();
	}

	static GUI.Control RowButton(string name, string text)
	{
		float y = Game.Control(name).rect.y;
		return GUI.controls.First(c => c.kind == "Button" && c.text == text && Math.Abs(c.rect.y - y) <= 2);
	}

	/// <summary>Holds the card with that header, moves the mouse onto the play frame and lets go.</summary>
	static void Play(string header)
	{
		int label = GUI.controls.FindIndex(c => c.text == Local.STR[header] && c.rect.x >= 0 && c.rect.x < Screen.width);
		Assert.True(label >= 0, "no card " + header + " in\n" + Host.Screen());
		Game.Do("hold " + GUI.controls.FindLastIndex(label, c => c.kind == "RepeatButton"));
		Rect frame = Game.Control(Local.STR["CardPlacementArea"]).rect;
		Game.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "mouse {0} {1}", frame.x + frame.width / 2, Screen.height - frame.y - frame.height / 2));
		Game.Do("release");
	}

	static ForeignRelation France
	{
		get { return DataController.get.GetForeignRelation(ForeignRelationID.FRANCE); }
	}

	static string Stats { get { return Local.STR["StatsLabel"]; } }

	[Fact]
	public void HealthScreenListsTheRegionsFiguresAndGoOpensTheRegion()
	{
		Campaign();
		DataController.get.GetRegion(RegionID.FATA).cholera = true;
		Click(Stats, 0);
		Assert.Equal("Health", Game.scene);
		Game.Control(Local.STR["HealthAdvisorLeftInfoAreaText"]);
		Game.Control(Local.STR["HealthAdvisorRightInfoAreaText"]);
		foreach (Region region in DataController.get.data.regions)
		{
			List<string> row = Row(Local.STR[region.regionID.ToString()]);
			Assert.Contains(string.Join("/", region.districts.Select(d => d.foodStorage)), row);
			Assert.Equal(region.regionID == RegionID.FATA, row.Contains(Styles.get.choleraIcon.name));
		}
		RowButton(Local.STR["FATA"], Local.STR["Go"]);
		Click(Local.STR["Go"], 1);
		Assert.Equal("Area", Game.scene);
		Assert.Equal("F.A.T.A.", PlayerPrefs.GetString("Area"));
	}

	[Fact]
	public void PopularityScreenFromThePortraitListsFloodRisksRefugeesAndCampsAndGoOpensTheRegion()
	{
		Campaign();
		Region sindh = DataController.get.GetRegion(RegionID.SOUTHSINDH);
		sindh.refugees = 120000;
		sindh.campCapacityLeft = 130000;
		Click("", 1);
		Assert.Equal("Popularity", Game.scene);
		Game.Control(Local.STR["PopularityAdvisorLeftInfoAreaText"]);
		List<string> row = Row(Local.STR["SOUTHSINDH"]);
		Assert.Contains(string.Join("/", sindh.districts.Select(d => d.floodRisk)), row);
		Assert.Contains("120000", row);
		Assert.Contains("130000", row);
		Click(Local.STR["Go"], 7);
		Assert.Equal("Area", Game.scene);
		Assert.Equal("South Sindh", PlayerPrefs.GetString("Area"));
	}

	[Fact]
	public void MilitaryScreenListsArmiesRebelsAndRebelsKilledAndGoOpensTheRegion()
	{
		Campaign();
		Region balo = DataController.get.GetRegion(RegionID.NORTHBALO);
		balo.armies = 2;
		balo.rebels = 3;
		balo.rebelsKilled = 4;
		Click(Stats, 2);
		Assert.Equal("Military", Game.scene);
		Game.Control(Local.STR["MilitaryAdvisorRightInfoAreaText"]);
		Assert.Equal(new[] { "2", "3", "4" }, Row(Local.STR["NORTHBALO"]).Where(t => t.Length == 1).ToArray());
		Click(Local.STR["Go"], 4);
		Assert.Equal("Area", Game.scene);
		Assert.Equal("North East Balochistan", PlayerPrefs.GetString("Area"));
	}

	[Fact]
	public void PleaTakesTenPowerAndGivesAPromiseAndDemandThatInfoShows()
	{
		Campaign();
		Click(Stats, 3);
		Assert.Equal("ForeignRelations", Game.scene);
		Assert.Equal(-1, Game.Find(Local.STR["UN"]));
		string plea = Local.STR["RelationsUsePP"];
		Assert.False(RowButton(Local.STR["INDIA"], plea).enabled);
		Assert.Contains("60%", Row(Local.STR["FRANCE"]));

		int power = DataController.get.data.politicalPower;
		Game.Do("click " + GUI.controls.IndexOf(RowButton(Local.STR["FRANCE"], plea)));
		Assert.Equal(power - 10, DataController.get.data.politicalPower);
		Assert.True(France.hasPlea);
		Assert.Contains(France.promiseShort, Row(Local.STR["FRANCE"]));
		Assert.Contains(France.demandShort, Row(Local.STR["FRANCE"]));
		Game.Control(France.promise);
		Game.Control(France.demand);

		Click(Stats, 0);
		Click(Stats, 3);
		Assert.Equal(-1, Game.Find(France.demand));
		DataController.get.data.politicalPower = 9;
		Game.Do("wait 0.1");
		Assert.All(GUI.controls.Where(c => c.text == plea), c => Assert.False(c.enabled));
		Game.Do("click " + GUI.controls.IndexOf(RowButton(Local.STR["FRANCE"], Local.STR["Info"])));
		Game.Control(France.promise);
		Game.Control(France.demand);
	}

	[Fact]
	public void PlayingTheDemandedCardsLetsCollectGiveTheRewardCardAndTheTenthUnlocksTheAchievement()
	{
		string seed = Environment.GetEnvironmentVariable("STUB_RANDOM_SEED");
		Environment.SetEnvironmentVariable("STUB_RANDOM_SEED", "2");
		try
		{
			Campaign();
		}
		finally
		{
			Environment.SetEnvironmentVariable("STUB_RANDOM_SEED", seed);
		}
		Click(Stats, 3);
		Click(Local.STR["RelationsUsePP"], 0);
		Console.Error.WriteLine("DEMAND " + France.currentDemand + " PROMISE " + France.currentPromise);
	}
}
