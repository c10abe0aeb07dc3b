using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemHuntTests
{
	static ItemHuntController controller
	{
		get { return GameObject.Find("ItemHuntController").GetComponent<ItemHuntController>(); }
	}

	/// <summary>The items placed in the room.</summary>
	static Item[] Placed()
	{
		return ((Item[])UnityEngine.Object.FindObjectsOfType(typeof(Item))).OrderBy(i => i.itemName).ToArray();
	}

	static Item[] Wanted()
	{
		return new[] { controller.target1, controller.target2, controller.target3 };
	}

	static Item PlacedCopy(Item prefab)
	{
		return Placed().First(i => i.itemName == prefab.itemName);
	}

	/// <summary>Opens the scene with a seeded draw and starts the round with the intro's button. Wanted: Rice, Blanket
	/// (at the high spawn point) and Medicine; the Lamp (at the low one) and the second Rice are not.</summary>
	static void Round()
	{
		Game.Start("Interior", seed: "2");
		Game.Click(Local.STR["StartGame"]);
	}

	/// <summary>Clicks the object and lets the player walk there.</summary>
	static void Hit(string name)
	{
		Game.Do("hit " + name);
		Engine.Run(6);
	}

	static float score
	{
		get { return InfoController.get.GetVariable<float>("Score"); }
	}

	/// <summary>Lets the round's time run on, confirming the water warnings, until the text shows.</summary>
	static void RunUntil(string text)
	{
		for (int i = 0; i < 300 && Game.Find(text) < 0; i++)
		{
			if (Game.Find(Local.STR["Cont"]) >= 0) Game.Click(Local.STR["Cont"]);
			else Engine.Run(1);
		}
		Game.Control(text);
	}

	[Fact]
	public void TheRoundPlacesEveryItemAndDrawsThreeWantedOnes()
	{
		Game.Start("Interior");
		Item[] placed = Placed();
		Assert.Equal(new[] { "Blanket", "Lamp", "Medicine", "Rice", "Rice" }, placed.Select(i => i.itemName));
		ItemSpawnPoint[] points = (ItemSpawnPoint[])UnityEngine.Object.FindObjectsOfType(typeof(ItemSpawnPoint));
		foreach (Item item in placed)
		{
			ItemSpawnPoint point = points.Single(p => p.transform.position == item.transform.position);
			Assert.Equal(point.spawnLevel, item.spawnLevel);
			Assert.Equal(point.transform.parent.name, new Dictionary<SpawnLevel, string> { { SpawnLevel.LOW, "LOW" }, { SpawnLevel.MEDIUM, "MED" }, { SpawnLevel.HIGH, "HI" } }[item.spawnLevel]);
		}
		Assert.Equal(5, placed.Select(i => i.transform.position).Distinct().Count());
		Item[] wanted = Wanted();
		Assert.Equal(3, wanted.Count(i => i != null));

		// Nothing runs before the intro's button
		Game.Control(Local.STR["ItemHuntIntro"]);
		Assert.Equal(-1, Game.Find(Local.STR["Popularity"] + ": "));
		float water = GameObject.Find("Water").transform.position.y;
		Game.Click(Local.STR["StartGame"]);
		Assert.True(controller.running);
		Game.Control(Local.STR["Popularity"] + ": ");
		foreach (Item item in wanted)
			Game.Control(item.previewImage.name);
		Engine.Run(30);
		Assert.Equal(water + 1f / 6, GameObject.Find("Water").transform.position.y, 1);
	}

	[Fact]
	public void PickingUpWantedItemsAndHandingThemInScores()
	{
		Round();
		Item wrong = Placed().Single(i => i.itemName == "Lamp");
		float before = score;

		Hit(wrong.name);
		Game.Control(Local.STR["WrongItem"]);
		Game.Click(Local.STR["OK"]);
		Assert.Empty(controller.inventory);

		Item first = Placed().Single(i => i.itemName == "Blanket"), second = Placed().Single(i => i.itemName == "Medicine");
		Hit(first.name);
		Assert.True((Player.get.position - first.transform.position).magnitude < 1.1f, "the player did not go to the item");
		Hit(second.name);
		Assert.Equal(new[] { first, second }, controller.inventory);
		// The HUD shows each in the basket and still as wanted
		Assert.Equal(2, GUI.controls.Count(c => c.text == first.previewImage.name));

		Hit("DropOff");
		Assert.True((Player.get.position - GameObject.Find("DropOff").transform.position).magnitude < 1.1f, "the player did not go to the drop-off");
		Assert.Empty(controller.inventory);
		Assert.Equal(before + 20, score);
		Game.Control(Mathf.RoundToInt(score).ToString());
		// The emptied slots are refilled with what is left: the Lamp and the second Rice
		Assert.Equal(new[] { "Lamp", "Rice", "Rice" }, Wanted().Select(i => i.itemName).OrderBy(n => n));
	}

	[Fact]
	public void TheRoundEndsWhenTheWaterTopsOrEverythingIsGathered()
	{
		Round();
		RunUntil(string.Format(Local.STR["WaterMax"], 0));
		Game.Click(Local.STR["Retry"]);
		Engine.Run(3);
		Assert.Equal("Interior", Game.scene);
		Game.Control(Local.STR["ItemHuntIntro"]);
		Assert.False(controller.running);

		Game.Click(Local.STR["StartGame"]);
		for (int round = 0; round < 2; round++)
		{
			foreach (Item item in Wanted().Where(i => i != null))
				Hit(PlacedCopy(item).name);
			Hit("DropOff");
		}
		RunUntil(string.Format(Local.STR["AllItemsGathered"], 5));
		Game.Click(Local.STR["Cont"]);
		Engine.Run(3);
		Game.Control(Local.STR["ItemHuntIntro"]);
	}

	[Fact]
	public void TheBasketHoldsThreeAndAnEmptyOneHandsInNothing()
	{
		Round();
		Hit("DropOff");
		Game.Control(Local.STR["InventoryEmpty"]);
		Game.Click(Local.STR["Close"]);

		foreach (Item item in Wanted())
			Hit(PlacedCopy(item).name);
		Assert.Equal(3, controller.inventory.Count);
		// The second Rice is wanted too
		Item spare = Placed().Single(i => i.itemName == "Rice" && i.active);
		Hit(spare.name);
		Game.Control(Local.STR["InventoryFull"]);
		Assert.Equal(3, controller.inventory.Count);

		// Only a test item has a signal of its own; the placed copies are named "(Clone)"
		spare.itemName = "TestItem";
		Assert.Equal("PickUp_1", controller.GetSignal(spare));
		Assert.Equal("PickUp_2", controller.GetSignal(PlacedCopy(Wanted()[0])));
	}

	[Fact]
	public void AWantedSlotLeftEmptyStillLetsTheOthersBePickedUp()
	{
		Round();
		// The first slot is handed in three times: refilled with the two items left, then left empty
		for (int i = 0; i < 3; i++)
		{
			Hit(PlacedCopy(controller.target1).name);
			Hit("DropOff");
		}
		Assert.Null(controller.target1);
		Item other = PlacedCopy(controller.target2);
		Hit(other.name);
		Assert.Equal(new[] { other }, controller.inventory);
	}

	[Fact]
	public void ItemsUnderTheWaterCannotBeTakenAndCountAsLostOnce()
	{
		Round();
		// Hand in the items of the high spawn point and of a middle one; the low one and the other middle ones are left
		Item high = Placed().Single(i => i.spawnLevel == SpawnLevel.HIGH);
		Item middle = Wanted().Select(PlacedCopy).First(i => i.spawnLevel == SpawnLevel.MEDIUM);
		Hit(middle.name);
		Hit(high.name);
		Hit("DropOff");
		Assert.Equal(3, Placed().Count(i => i.active));

		// Once the water is over the low spawn point, its item is out of reach
		RunUntil(string.Format(Local.STR["Warning1"], 2));
		Game.Click(Local.STR["Cont"]);
		Item low = Placed().Single(i => i.spawnLevel == SpawnLevel.LOW);
		Assert.False(low.active);
		Hit(low.name);
		Assert.Empty(controller.inventory);
		Assert.Equal(-1, Game.Find(Local.STR["WrongItem"]));

		// When the last one goes under, everything is handled: two handed in, three lost
		RunUntil(string.Format(Local.STR["AllItemsGathered"], 2));
	}
}
