/*
 * Dialogue tests work at two levels. Scene and Talk build a scene holding a GameConversationAgent
 * and walk its conversation by clicking reply buttons. Parse builds a bare Conversation from the
 * same script, against which ActionParser, Condition and ConditionalText are run directly. Script
 * variables live in InfoController, and signals reach GameController.signalEvent, so tests set the
 * variables first and subscribe before running anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Dialogue.Tree;

/// <summary>
/// Conversations of a GameConversationAgent holding tests/Resources/Dialogue/TestAgent.xml: the cards
/// "start" (two questions, the replies "Who are you?", "The flood?" if TestTopic is $flood, "Bye."),
/// "who" ("Back.") and "flood" (no reply).
/// </summary>
public class DialogueTests
{
	/// <summary>
	/// The path has no extension; Parse adds ".xml" under the Resources folder.
	/// </summary>
	const string script = "Dialogue/TestAgent";

	/// <summary>A scene of its own with the mouse controller and the agent; returns the agent.</summary>
	static GameConversationAgent Scene()
	{
		// The scene is built from scratch: engine reset, scenes registered, then a scene holding
		// the mouse controller and the agent, configured through Engine.Fill's JSON. A tenth of a
		// second lets the objects start, and the two variables the script reads are zeroed so
		// every test begins from the same values.
		Environment.SetEnvironmentVariable("STUB_STEAM_LANGUAGE", "english");
		Engine.Reset();
		Scenes.Register();
		Engine.AddScene("DialogueTest", () =>
		{
			Engine.Fill(new GameObject("Mouse"), "{\"GameMouseController\": {}}");
			Engine.Fill(new GameObject("Advisor"), "{\"GameConversationAgent\": {\"conversationScript\": \"" + script + "\", \"name\": \"TestAgent\"}}");
		});
		Engine.Start("DialogueTest");
		Engine.Run(0.1f);
		foreach (string v in new[] { "TestVisits", "TestTopic" })
			InfoController.get.SetVariable(v, 0f);
		return (GameConversationAgent)UnityEngine.Object.FindObjectOfType(typeof(GameConversationAgent));
	}

	/// <summary>Starts the agent's conversation and waits for its block to fade in.</summary>
	static void Talk(GameConversationAgent agent)
	{
		agent.StartConversation();
		Game.Do("wait 1");
	}

	static string voice
	{
		// This is the name of the clip currently loaded in the VoiceController's AudioSource.
		get { return ((AudioSource)VoiceController.get.GetComponent(typeof(AudioSource))).clip.name; }
	}

	/// <summary>The script's conversation, outside an agent.</summary>
	static Conversation Parse(string text = null)
	{
		// No agent is given, so the conversation stands alone.
		return new Conversation(text ?? File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", script + ".xml")), null);
	}

	[Fact]
	public void AConversationIsWalkedCardByCardByClickingReplies()
	{
		GameConversationAgent agent = Scene();
		List<string> signals = new List<string>();
		GameController.get.signalEvent += s => signals.Add(s);
		Talk(agent);
		// While the conversation runs, the GUI waits for the user and the mouse controller may not
		// move.
		Assert.True(GUIController.get.waitingForUser);
		Assert.False(MouseController.get.canMove);
		Game.Control("Hello.\n");
		// The name tag sits at three quarters of the 800-wide area centred on the 1024-wide screen.
		Assert.Equal((1024 - 800) / 2 + 600 - 160 / 2, Game.Control("TestAgent").rect.x);
		Assert.Equal("test_01", voice);
		// With TestTopic at 0, the conditional reply is hidden.
		Assert.Equal(-1, Game.Find("\t\tThe flood?"));

		Game.Click("\t\tWho are you?");
		Game.Control("Your advisor.\n");
		// Visiting "who" sends TestAsked and raises TestVisits to 1.
		Assert.Contains("TestAsked", signals);
		Assert.Equal(1f, InfoController.get.GetVariable("TestVisits"));

		Game.Click("\t\tBack.");
		Game.Control("Back again?\n");
		Assert.Equal("test_02", voice);
		Game.Click("\t\tWho are you?");
		Game.Click("\t\tBack.");
		// The second visit to "who" sends no second TestAsked.
		Assert.Single(signals.FindAll(s => s == "TestAsked"));

		Game.Click("\t\tBye.");
		// Bye removes every control and gives movement back.
		Assert.Empty(GUI.controls);
		Assert.False(ConversationAgent.isAnyTalking);
		Assert.False(GUIController.get.waitingForUser);
		Assert.True(MouseController.get.canMove);
	}

	[Fact]
	public void AConditionShowsAReplyAndACardWithoutRepliesCloses()
	{
		GameConversationAgent agent = Scene();
		InfoController.get.SetVariable("TestTopic", "flood");
		Talk(agent);
		Game.Click("\t\tThe flood?");
		Game.Control("The water rises.\n");
		Game.Click("\t\t[Close]");
		Assert.False(ConversationAgent.isAnyTalking);
		Assert.True(MouseController.get.canMove);
	}

	[Fact]
	public void GotoAndEndSetTheNextCardAndTheFirstJumpThatRunsWins()
	{
		Conversation c = Parse();
		Assert.Equal("start", c.currentCard.name);
		InfoController.get.SetVariable("TestJump", 0f);
		// The three lines are tried in order and the first whose condition holds takes effect. At
		// TestJump 0 only the unconditional GOTO #flood runs; at 1, END clears the current card;
		// at 2, GOTO #who runs. Rewind goes back to "start".
		ActionParser jumps = new ActionParser("GOTO #who IF GT TestJump, 1\nEND IF EQ TestJump, 1\nGOTO #flood", "[t,0,T]");
		Assert.False(jumps.Run(c));
		Assert.Equal("flood", c.currentCard.name);
		InfoController.get.SetVariable("TestJump", 1f);
		jumps.Run(c);
		Assert.Null(c.currentCard);
		InfoController.get.SetVariable("TestJump", 2f);
		jumps.Run(c);
		Assert.Equal("who", c.currentCard.name);
		c.Rewind();
		Assert.Equal("start", c.currentCard.name);
	}

	[Fact]
	public void OnceRunsItsCommandOnlyWhileTheFlagReadsZero()
	{
		Conversation c = Parse();
		InfoController.get.SetVariable("TestOnce", 0f);
		// While TestOnce reads 0, the ONCE line runs and sets the flag to 1. After that the line
		// is skipped, and the next GOTO sets c.next to "flood".
		ActionParser once = new ActionParser("GOTO #who ONCE TestOnce\nGOTO #flood", "[t,0,T]");
		once.Run(c);
		Assert.Equal("who", c.next);
		Assert.Equal(1f, InfoController.get.GetVariable("TestOnce"));
		once.Run(c);
		Assert.Equal("flood", c.next);
	}

	[Fact]
	public void SignalsAndVariableNamesReachGameController()
	{
		Conversation c = Parse();
		List<string> signals = new List<string>();
		GameController.get.signalEvent += s => signals.Add(s);
		InfoController.get.SetVariable("TestSignalName", "fromVariable");
		InfoController.get.SetVariable("TestUnsetName", 0f);
		// A $ word is sent as it stands, and a bare name sends the value of that variable. A
		// variable holding 0 logs an error for SIGNAL and EMOTION and sends nothing.
		string log = Game.Log(() => new ActionParser("SIGNAL $constant\nSIGNAL TestSignalName\nSIGNAL TestUnsetName\nANIMATE $wave\nEMOTION TestUnsetName", "[t,0,T]").Run(c));
		Assert.Equal(new[] { "constant", "fromVariable" }, signals);
		Assert.Contains("No signal name stored in variable 'TestUnsetName'", log);
		Assert.Contains("No emotion name stored in variable 'TestUnsetName'", log);
	}

	[Theory]
	[InlineData("IF EQ TestN, 3 IF NE TestN, 4 IF LT TestN, 4 IF LE TestN, 3 IF GT TestN, 2 IF GE TestN, 3", true)]
	[InlineData("IF EQ TestN, 4", false)]
	[InlineData("IF LT TestN, 3", false)]
	[InlineData("IF GE TestN, 3.5", false)]
	[InlineData("IF LT TestN, TestM", true)]
	[InlineData("IF EQ TestS, $abc IF NE TestS, $abd", true)]
	[InlineData("IF EQ TestUnset, $abc", false)]
	[InlineData("IF NOT EQ TestN, 3", false)]
	[InlineData("IF EQ TestN, 3 AND GT TestM, 4", true)]
	[InlineData("IF EQ TestN, 3 AND EQ TestM, 4", false)]
	public void ConditionsCompareVariablesWithNumbersStringsAndVariables(string condition, bool holds)
	{
		Conversation c = Parse();
		InfoController.get.SetVariable("TestN", 3);
		InfoController.get.SetVariable("TestM", 5f);
		InfoController.get.SetVariable("TestS", "abc");
		InfoController.get.SetVariable("TestUnset", 0f);
		// A space is put in front of the condition text. TestN is stored as the int 3, so the
		// cases show integers comparing with decimals (3 ≥ 3.5 is false), with another variable (3
		// < 5), under NOT, and under AND, where both parts must hold.
		Assert.Equal(holds, new Condition(" " + condition).Run(c));
	}

	[Fact]
	public void APercentageHoldsAboutThatShareOfTheTime()
	{
		Conversation c = Parse();
		Condition half = new Condition(" IF 50%");
		int held = 0;
		for (int i = 0; i < 400; i++)
			if (half.Run(c)) held++;
		// In 400 tries, 200 holds is the expectation; the 120 to 280 range allows for chance.
		Assert.InRange(held, 120, 280);
	}

	[Fact]
	public void EveryConditionOfATextMustHoldAndATextWithoutIdHasNone()
	{
		Conversation c = Parse();
		InfoController.get.SetVariable("TestVisits", 2f);
		InfoController.get.SetVariable("TestTopic", 0f);
		// Each "@IF …:" prefix adds one condition before the text "Both". With no id, the guid
		// reads "NoID", and GetText gives an empty string while any condition fails.
		ConditionalText t = new ConditionalText("@IF GT TestVisits, 1:@IF EQ TestTopic, $x:Both");
		Assert.Equal("Both", t.text);
		Assert.Equal("NoID", t.guid);
		Assert.Equal(string.Empty, t.GetText(c));
		InfoController.get.SetVariable("TestTopic", "x");
		Assert.Equal("Both", t.GetText(c));
		InfoController.get.SetVariable("TestVisits", 1f);
		Assert.False(t.PredicateIsTrue(c));
	}

	[Fact]
	public void ErrorsAreReportedWithCardAndReplyAndNotRun()
	{
		// The inline script uses h1 for a card name, p for its text, h2 for a reply and pre for
		// that reply's action. Every faulty line in the second reply logs an error at its
		// position.
		string xml = "<html><body><h1>#a</h1><p>Q</p><h2>@IF GT:Broken condition</h2><pre>GOTO #b</pre>"
			+ "<h2>R</h2><pre>FOO $x\nGOTO b\nSIGNAL $s IF GT v 3\nSIGNAL $s ONCE $v\nSIGNAL $s IF 3\nGOTO #b IF EQ v, 1 AND\nGOTO #b</pre>"
			+ "<h1>#b</h1><p>B</p></body></html>";
		Conversation c = null;
		string log = Game.Log(() => c = Parse(xml));
		foreach (string error in new[] { "Unknown command Identifier 'FOO'", "GOTO needs a #card", "Expected ',' after GT v", "ONCE needs a variable name",
			"Expected '%' after 3", "Expected a condition after AND" })
			Assert.Contains("Script error in [a,1,]: " + error, log);
		Assert.Contains("Script error in condition: GT needs a variable", log);
		// Only the last, valid line of the second reply's action survives. The reply with the
		// broken condition still counts, so two replies stay valid.
		Assert.Equal("GOTO #b\n", c.currentCard.replies[1].action.ToString());
		Assert.Equal(2, c.currentCard.validReplies.Count);
		c.currentCard.SelectReply(1);
		Assert.Equal("b", c.next);
	}

	[Fact]
	public void AReplyWithoutAnActionEndsTheConversation()
	{
		// Here an agent is given. Card b's reply "Bye" has no pre action, so selecting it ends the
		// enumeration.
		Conversation c = new Conversation("<html><body><h1>#a</h1><p>A</p><h2>On</h2><pre>GOTO #b</pre><h1>#b</h1><p>B</p><h2>Bye</h2></body></html>", Scene());
		IEnumerator cards = c.Run();
		cards.MoveNext();
		((Card)cards.Current).SelectReply(0);
		cards.MoveNext();
		Assert.Equal("b", ((Card)cards.Current).name);
		((Card)cards.Current).SelectReply(0);
		Assert.False(cards.MoveNext());
	}

	[Fact]
	public void TheGraphvizExportWritesTheCardsAndTheirTransitions()
	{
		MemoryStream dot = new MemoryStream();
		Parse().WriteToDotFile(new StreamWriter(dot));
		// Empty lines are dropped. The file holds the opening line, a box for each card and one
		// edge for each reply, labelled with that reply's condition; a reply without a target card
		// leads to END.
		string[] lines = System.Text.Encoding.UTF8.GetString(dot.ToArray()).Split('\n', StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal("digraph G {", lines[0]);
		Assert.Equal("start [shape=box]", lines[2]);
		Assert.Equal("}", lines[lines.Length - 1]);
		foreach (string edge in new[] { "start -> who[label=\"\"", "start -> flood[label=\"IF EQ TestTopic, $flood\"", "start -> END[label=\"\"", "who -> start[label=\"\"" })
			Assert.Contains(lines, l => l.StartsWith(edge));
		Assert.Equal(8, lines.Length);
	}
}
