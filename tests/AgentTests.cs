/*
 * Exercises the agent layer through a scripted engine. Load resets the engine, registers a scene
 * named Interior whose builder creates the controllers, a Player and a Guard agent, loads that
 * scene and steps twice before returning the guard. Tests then queue actions on an agent or give
 * it timeline states, advance the simulation with Engine.Step or Frames, and check positions,
 * animations, variables, signals or GUI controls. Timings assume 20 steps per second, as the
 * one-second and two-second checks show. Shared helpers build tagged objects, frame-recording
 * marks and storage comparisons, and every test passes through Load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The agent layer: agents in a loaded scene running queues of actions, timelines moving between states on
/// signals, InfoController's variables and conditions, the proximity trigger and saving an agent.
/// </summary>
public class AgentTests
{
	/// <summary>Loads a scene "Interior" (the level agents live in) holding the program's controllers, a Player and
	/// an Agent "Guard" (both of the Player template); build adds more objects to the scene. Returns the guard.</summary>
	static Agent Load(Action<Agent> build = null)
	{
		// Every test comes through here, so the engine is reset before any scene is registered or
		// added.
		Engine.Reset();
		Scenes.Register();
		// The delegate runs when the level is loaded below, so build sees a scene where the
		// controllers, the player and the guard already exist, and it gets the guard to give it
		// states or components.
		Engine.AddScene("Interior", delegate
		{
			new GameObject("GameController").AddComponent<GameController>();
			new GameObject("HeightFinder").AddComponent<HeightFinder>();
			new GameObject("ObstacleController").AddComponent<ObstacleController>();
			new GameObject("MouseController").AddComponent<MouseController>();
			Engine.Fill(new GameObject("Player").AddComponent<Player>(), "{ \"_templateID\": \"Player\", \"scene\": \"Interior\" }");
			Agent guard = Engine.Fill(new GameObject("Guard").AddComponent<Agent>(), "{ \"_templateID\": \"Player\", \"scene\": \"Interior\" }");
			if (build != null) build(guard);
		});
		// The table may hold a scene of that name too: this one is the last in the build order.
		Engine.Start("Initialize");
		Application.LoadLevel(Application.levelCount - 1);
		// Two steps let the loaded scene run before the guard is looked up among GameController's
		// agents; List.Find returns null if no agent named Guard joined.
		Engine.Step();
		Engine.Step();
		return GameController.get.agents.Find(a => a.name == "Guard");
	}

	static void Queue(Agent agent, params AgentAction[] actions)
	{
		// AddAction without a second argument appends, keeping the order given; the queue test
		// below shows the overloads that put an action at the front or behind a given action.
		foreach (AgentAction action in actions) agent.AddAction(action);
	}

	static void Frames(int count)
	{
		// Each step is one frame, so at 20 frames per second Frames(20) covers one second.
		for (int i = 0; i < count; i++) Engine.Step();
	}

	/// <summary>An action that records the frame it ran in, to see when the queue reached it.</summary>
	static CallbackAction Mark(List<int> frames)
	{
		// Time.frameCount is read when the action runs, so the difference between two entries is
		// the time between those queue positions, in frames.
		return new CallbackAction(delegate { frames.Add(Time.frameCount); });
	}

	static GameObject Tagged(string name, string tag, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.position = position;
		return go;
	}

	static void AssertNear(Vector3 expected, Vector3 actual)
	{
		// A distance tolerance of 0.01 absorbs float drift from walking and turning, and the
		// message shows both vectors when it fails.
		Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + " but was " + actual);
	}

	// ---- jobs: an agent in a loaded scene running each kind of action ----

	[Fact]
	public void AgentWalksTurnsWaitsAndTeleportsInOrder()
	{
		Agent guard = Load(delegate { Tagged("Door", "Door", new Vector3(-5, 0, 0)); });
		Assert.Contains(guard, GameController.get.agents);
		Assert.NotNull(guard.puppet);
		List<int> reached = new List<int>();
		// Walk 3 units along x, turn to PI, wait 0.5 s, face the door at x -5, jump to z 4, then
		// face the point (0,0,9). The marks after the walk, the wait and the last turn show when
		// each stage ended.
		Queue(guard, new MoveAction(new Vector3(3, 0, 0)), Mark(reached),
			new RotateAction(RotationType.SET_ROTATION, Mathf.PI, Vector3.zero, string.Empty),
			new WaitAction(0.5f), Mark(reached),
			new RotateAction(RotationType.LOOK_AT_OBJECT, 0, Vector3.zero, "Door"),
			new TeleportAction(new Vector3(0, 0, 4)),
			new RotateAction(RotationType.LOOK_AT_POINT, 0, new Vector3(0, 0, 9), string.Empty), Mark(reached));
		int start = Time.frameCount;
		Frames(20);	// one second at the template's normal speed 1.5, with its walk animation
		// 1.5 units per second for 20 frames gives x 1.5.
		AssertNear(new Vector3(1.5f, 0, 0), guard.position);
		Assert.True(guard.IsPlayingAnimation("MoveNormal"));
		Frames(21);
		Assert.Single(reached);	// arrived after 2 s ...
		AssertNear(new Vector3(3, 0, 0), guard.puppet.position);
		Assert.True(guard.IsPlayingAnimation("IdleBasket"));	// ... and rests with the Interior's idle
		// SET_ROTATION to PI leaves forward pointing along -z.
		AssertNear(new Vector3(0, 0, -1), guard.rotation * Vector3.forward);
		Frames(11);
		Assert.Equal(3, reached.Count);
		Assert.InRange(reached[1] - reached[0], 9, 10);	// the wait held the queue for 0.5 s
		Assert.Equal(reached[1], reached[2]);	// turning and teleporting finish at once
		AssertNear(new Vector3(0, 0, 4), guard.puppet.position);
		// Facing +z shows the last turn, toward (0,0,9) from the teleported spot (0,0,4), came
		// after the door turn in the same frame.
		AssertNear(Vector3.forward, guard.rotation * Vector3.forward);
		// 3 units at 1.5 per second take 2 s, which is 40 frames; the range allows one frame
		// either side.
		Assert.InRange(reached[0] - start, 39, 41);
	}

	[Fact]
	public void PlayAudioWaitsForTheClipButNotForALocalizedVoice()
	{
		Agent guard = Load();
		List<int> reached = new List<int>();
		Queue(guard, new PlayAudioAction("_PlayerMoveSound", true), Mark(reached),
			new PlayAudioAction("advisor_hello", true, true), Mark(reached), new PlayAudioAction("_PlayerMoveSound"), Mark(reached));
		// One step starts the first sound before the start frame is taken, so the 1 s clip is
		// timed from here.
		Engine.Step();
		int start = Time.frameCount;
		AudioSource sound = (AudioSource)Array.Find(AudioController.get.GetComponents(typeof(AudioSource)), s => ((AudioSource)s).clip.name == "_PlayerMoveSound");
		Assert.True(sound.isPlaying);
		Frames(25);
		Assert.Equal(3, reached.Count);
		Assert.InRange(reached[0] - start, 18, 20);	// the clip lasts 1 s
		Assert.Equal(reached[0], reached[2]);	// the voice and the sound without waiting go on at once
		// The voice clip is loaded from a path built from the current language, and the test
		// expects that same clip object on VoiceController's AudioSource.
		Assert.Same(Resources.Load("Voice/" + LocalizationController.currentLanguage + "/advisor_hello", typeof(AudioClip)),
			VoiceController.get.GetComponent<AudioSource>().clip);
	}

	[Fact]
	public void AnimationPlaysOnThePuppetAndWaitsForTheClip()
	{
		Agent guard = Load();
		// Shortening the template's C_Talk clip to 0.5 s makes its wait 10 frames, which
		// Frames(10) covers.
		guard.template.GetAnimation("C_Talk").length = 0.5f;
		List<int> reached = new List<int>();
		Queue(guard, new AnimationAction("C_Talk", false, true, true, 0.2f), Mark(reached),
			new AnimationAction("C_Listen", true, false, false, 0), Mark(reached));
		Engine.Step();
		Assert.True(guard.IsPlayingAnimation("C_Talk"));
		// After one step the talk animation plays, but the queue is still held, so no mark has
		// run.
		Assert.Empty(reached);
		Frames(10);
		Assert.Equal(2, reached.Count);
		Assert.True(guard.IsPlayingAnimation("C_Listen"));
		// C_Listen replaced C_Talk on the puppet rather than playing alongside it.
		Assert.False(guard.IsPlayingAnimation("C_Talk"));
	}

	[Fact]
	public void SettingsVariablesCallbacksAndTimeScaleActions()
	{
		Agent guard = Load(delegate
		{
			// The Fan holds a one-second clip named Spin, which START_ANIMATION with an empty clip
			// name is expected to play.
			Tagged("Fan", "Fan", Vector3.zero).AddComponent<Animation>().clip = new AnimationClip { name = "Spin", length = 1 };
		});
		int called = 0;
		InfoController.get.SetVariable("gold", 5);
		// Every action here finishes at once, so one step runs them all: stop mouse movement, set
		// door, assign 3 and Ann, add -2 to gold, try a non-number, call back, log, start the fan
		// and halve time.
		Queue(guard, new ChangeSettingsAction(SettingsValue.FALSE), new ChangeSettingsAction(VariableOperation.SET, "door", string.Empty),
			new ChangeSettingsAction(VariableOperation.ASSIGN, "count", "3"), new ChangeSettingsAction(VariableOperation.ASSIGN, "name", "Ann"),
			new ChangeSettingsAction(VariableOperation.MODIFY, "gold", "-2"), new ChangeSettingsAction(VariableOperation.MODIFY, "gold", "lots"),
			new CallbackAction(delegate { called++; }), new DebugAction("checkpoint"), new MiscAction(MiscAction.Type.START_ANIMATION, "Fan", string.Empty),
			new TimeScaleAction(0.5f));
		Engine.Step();
		Assert.False(MouseController.get.canMove);
		Assert.True(InfoController.get.IsVariableSet("door"));
		Assert.Equal(3f, InfoController.get.GetVariable("count"));
		Assert.Equal("Ann", InfoController.get.GetVariable("name"));
		// Gold: 5 plus -2 gives 3, and the non-numeric "lots" leaves it at 3.
		Assert.Equal(3f, InfoController.get.GetVariable("gold"));
		Assert.Equal(1, called);
		Assert.True(GameObject.Find("Fan").GetComponent<Animation>().IsPlaying("Spin"));
		Assert.Equal(0.5f, Time.timeScale);
		// UNCHANGED leaves canMove alone while CLEAR removes door; the TRUE action then restores
		// mouse movement.
		Queue(guard, new ChangeSettingsAction(SettingsValue.UNCHANGED, VariableOperation.CLEAR, "door", string.Empty),
			new ChangeSettingsAction(SettingsValue.TRUE));
		Engine.Step();
		Assert.False(InfoController.get.IsVariableSet("door"));
		Assert.True(MouseController.get.canMove);
		// The callback ran only in the first batch; finished actions are not replayed.
		Assert.Equal(1, called);
	}

	[Fact]
	public void LoadLevelSendsTheExitSignalAndLoadsTheLevelNamedByAVariableOverABackground()
	{
		Agent guard = Load();
		// Registering a Harbour texture path lets the loading screen find the background named in
		// the action.
		AssetController.get.texturePaths = new[] { "Textures/Harbour" };
		AssetController.get.BuildPathDictionary();
		InfoController.get.SetVariable("next", "Help");
		List<string> signals = new List<string>();
		GameController.get.signalEvent += signals.Add;
		// The @ prefix makes the level name come from the variable next, so the target is Help.
		Queue(guard, new LoadLevelAction("@next", new[] { "Harbour" }));
		bool drawn = false;
		// The loop allows up to 100 frames for the switch; drawn records whether any frame showed
		// a GUI control with the text Harbour, because the loading screen is gone once Help is
		// loaded.
		for (int frame = 0; frame < 100 && Game.scene != "Help"; frame++)
		{
			Engine.Step();
			drawn |= GUI.controls.Exists(c => c.text == "Harbour");
		}
		Assert.Equal("Help", Game.scene);
		// The first signal carries the name of the scene being left, Interior, between s_ and
		// Exit.
		Assert.Equal("s_InteriorExit", signals[0]);
		Assert.True(drawn, "the background was not drawn on the loading screen");
	}

	[Fact]
	public void NotificationShowsTheTextWithAnOKButtonAndFreezesTimeUntilClicked()
	{
		Agent guard = Load();
		List<int> reached = new List<int>();
		Queue(guard, new NotificationAction("Loading", true), Mark(reached));
		Engine.Step();
		Engine.Step();
		Assert.Single(reached);	// it does not wait for the button
		// Control finds the localized notification text among the shown controls; while it is
		// shown, time stands still.
		Game.Control(Local.STR["Loading"]);
		Assert.Equal(0f, Time.timeScale);
		Game.Click(Local.STR["OK"]);
		// -1 from Find means the notification is no longer among the controls after OK.
		Assert.Equal(-1, Game.Find(Local.STR["Loading"]));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PlayerWalksOverToTalkAndChangesTemplate()
	{
		Load(delegate
		{
			// A conversation agent with a dialogue script joins the same scene and also uses the
			// Player template.
			Engine.Fill(new GameObject("Advisor").AddComponent<GameConversationAgent>(),
				"{ \"_templateID\": \"Player\", \"scene\": \"Interior\", \"conversationScript\": \"Dialogue/TestAgent\" }");
		});
		Agent advisor = GameController.get.agents.Find(a => a.name == "Advisor");
		advisor.position = new Vector3(0, 0, 2);
		Player.get.TalkTo("Advisor", false);
		Frames(60);
		Assert.True(((ConversationAgent)advisor).isTalking);
		AssertNear(new Vector3(0, 0, 3.5f), Player.get.position);	// the advisor's talk position
		// Facing -z means the player turned toward the advisor, who stands at z 2, behind the talk
		// position.
		AssertNear(new Vector3(0, 0, -1), Player.get.rotation * Vector3.forward);
		Assert.True(Player.get.IsPlayingAnimation("C_Talk"));
		// With the None template, one step changes templateID and removes the puppet.
		Player.get.AddAction(new ChangePlayerTemplateAction(TemplateID.None));
		Engine.Step();
		Assert.Equal(TemplateID.None, Player.get.templateID);
		Assert.Null(Player.get.puppet);	// the None template has no body
	}

	[Fact]
	public void ObjectActionsChangeTaggedObjectsAndAgainWhenTheirLevelLoads()
	{
		// Two Lamp-tagged objects: the move is checked on both, the other actions only on the
		// first, which alone carries every component.
		Action<Agent> lamps = delegate
		{
			GameObject lamp = Tagged("Lamp", "Lamp", Vector3.zero);
			lamp.AddComponent<MeshRenderer>();
			lamp.AddComponent<ParticleSystem>();
			lamp.AddComponent<ScrollingTexture>();
			Tagged("Lamp2", "Lamp", Vector3.one).AddComponent<MeshRenderer>();
		};
		Agent guard = Load(lamps);
		// The scene arguments differ, Interior for the move and script actions and None for
		// visibility and particles, yet all take effect in the loaded Interior.
		Queue(guard, new ObjectMoveAction(ObjectMoveAction.ActionType.SET_POSITION, "Lamp", new Vector3(0, 2, 0), Scene.Interior),
			new ObjectVisibilityAction(ObjectVisibilityAction.ActionType.HIDE, "Lamp", Scene.None),
			new ObjectScriptAction(ObjectScriptAction.ActionType.DISABLE, "Lamp", Scene.Interior),
			new ParticleAction(ParticleAction.ActionType.PLAY, "Lamp", Scene.None, false, true));
		Engine.Step();
		Action check = delegate
		{
			GameObject lamp = GameObject.Find("Lamp");
			AssertNear(new Vector3(0, 2, 0), lamp.transform.position);
			AssertNear(new Vector3(0, 2, 0), GameObject.Find("Lamp2").transform.position);
			Assert.False(lamp.GetComponent<MeshRenderer>().enabled);
			Assert.True(lamp.GetComponent<ParticleSystem>().isPlaying);
			Assert.False(lamp.GetComponent<ScrollingTexture>().enabled);
		};
		check();
		// The level again, as a fresh scene: the stored effects are applied to its new objects.
		Application.LoadLevel(Application.loadedLevel);
		// Two frames let the reloaded level build its new Lamp objects before the same checks run
		// on them.
		Frames(2);
		check();
	}

	// ---- jobs: timelines, the trigger box, variables and saving ----

	/// <summary>Gives the agent a state named after a signal: the init component and the given action components.</summary>
	static TimelineState State(Agent agent, string name, Vector3 position, params AgentActionComponent[] actions)
	{
		// AddState creates the state with a TimelineInitComponent at index 0, which the cast on
		// the next lines relies on.
		agent.AddState(name);
		TimelineState state = agent.GetState(name);
		((TimelineInitComponent)state.actions[0]).position = position;
		// A null second argument appends, so the given components follow the init component in the
		// order passed.
		foreach (AgentActionComponent action in actions) state.AddAction(action, null);
		return state;
	}

	[Fact]
	public void TimelineEntersItsStatesOnSignals()
	{
		Agent guard = Load(delegate (Agent g)
		{
			WaitActionComponent wait = g.gameObject.AddComponent<WaitActionComponent>();
			wait.time = 1;
			ChangeSettingsActionComponent set = g.gameObject.AddComponent<ChangeSettingsActionComponent>();
			set.operation = VariableOperation.SET;
			set.variable = "patrolled";
			// The state named s__InteriorFirstLoad is entered when the Interior first loads: the
			// guard is placed at (2,0,2), waits 1 s and then sets patrolled.
			State(g, "s__InteriorFirstLoad", new Vector3(2, 0, 2), wait, set);
			MoveActionComponent move = g.gameObject.AddComponent<MoveActionComponent>();
			move.target = new Vector3(2, 0, 8);
			// The alarm state places the guard at (2,0,5) and walks it 3 units to (2,0,8); forcing
			// and snapping rotation PI turns it to -z at once.
			TimelineInitComponent init = (TimelineInitComponent)State(g, "s_Alarm", new Vector3(2, 0, 5), move).actions[0];
			init.forceRotation = init.snapToRotation = true;
			init.rotation = Mathf.PI;
		});
		AssertNear(new Vector3(2, 0, 2), guard.position);	// the level's first load entered its state
		Assert.False(InfoController.get.IsVariableSet("patrolled"));
		// The 20 frames are the 1 s wait, after which the set action runs.
		Frames(20);
		Assert.True(InfoController.get.IsVariableSet("patrolled"));
		InfoController.get.ClearVariable("patrolled");
		// A signal no agent has a state for changes nothing; the alarm then moves the guard at
		// once to its init position.
		GameController.get.SendSignal("s_Unknown");
		GameController.get.SendSignal("s_Alarm");
		AssertNear(new Vector3(2, 0, 5), guard.position);
		AssertNear(new Vector3(0, 0, -1), guard.puppet.rotation * Vector3.forward);	// snapped, not turned
		// 3 units at 1.5 per second need 40 frames; 50 leave room to arrive.
		Frames(50);
		AssertNear(new Vector3(2, 0, 8), guard.position);
		// patrolled stays clear, so the alarm did not run the first-load state's actions again.
		Assert.False(InfoController.get.IsVariableSet("patrolled"));
	}

	[Fact]
	public void AStateBeginningWithAMoveWalksThereOnItsSignalOnAnAgentAndAPuppeteer()
	{
		Agent guard = Load(delegate (Agent g)
		{
			Agent puppeteer = Engine.Fill(new GameObject("Puppeteer").AddComponent<PuppeteerAgent>(), "{ \"_templateID\": \"Player\", \"scene\": \"Interior\" }");
			foreach (Agent agent in new[] { g, puppeteer })
			{
				TimelineState state = new TimelineState("s_Alarm");	// as data: a move in the init component's place
				MoveActionComponent move = agent.gameObject.AddComponent<MoveActionComponent>();
				move.target = new Vector3(agent == g ? 2 : -2, 0, 3);
				state.AddAction(move, null);
				// Assigning a one-element array replaces the agent's states; both agents get the
				// same signal, with targets mirrored at x 2 and -2.
				agent.states = new[] { state };
			}
		});
		// One signal starts both states; the plain Agent and the PuppeteerAgent each walk to their
		// own target within 60 frames.
		GameController.get.SendSignal("s_Alarm");
		Frames(60);
		AssertNear(new Vector3(2, 0, 3), guard.position);
		AssertNear(new Vector3(-2, 0, 3), GameController.get.agents.Find(a => a.name == "Puppeteer").position);
	}

	[Fact]
	public void TimelineSettingsActionButtonsAddTheirComponentsToAState()
	{
		// Fill reads the JSON into a new settings object; the two button names differ in case, and
		// the sort below orders them with the buttons' own comparer.
		TimelineSettings settings = Engine.Fill(new TimelineSettings(), "{ \"actionButtons\": [ { \"name\": \"wait\", \"script\": \"WaitActionComponent\" }, "
			+ "{ \"name\": \"Debug\", \"script\": \"DebugActionComponent\" } ] }");
		Array.Sort(settings.actionButtons, new ActionButton.ActionButtonComparer());
		Assert.Equal(new[] { "Debug", "wait" }, Array.ConvertAll(settings.actionButtons, b => b.name));
		Agent guard = Load(delegate (Agent g)
		{
			TimelineState state = State(g, "s_Alarm", Vector3.zero);
			foreach (ActionButton button in settings.actionButtons)	// each added after the init component
				state.AddAction((TimelineComponent)g.gameObject.AddComponent(typeof(Agent).Assembly.GetType(button.script)), state.actions[0]);
			TimelineComponent stray = g.gameObject.AddComponent<AnimationActionComponent>();	// in no state
			state.AddAction(g.gameObject.AddComponent<CallbackActionComponent>(), stray);
			// Shifting a component that is in no state leaves the state unchanged, as the count of
			// 4 shows.
			state.ShiftRight(stray);
		});
		TimelineComponent[] actions = guard.GetState("s_Alarm").actions;
		Assert.IsType<TimelineInitComponent>(actions[0]);
		Assert.IsType<WaitActionComponent>(actions[1]);
		Assert.IsType<DebugActionComponent>(actions[2]);
		Assert.IsType<CallbackActionComponent>(actions[3]);	// after an action not in the state: at the end
		Assert.Equal(4, actions.Length);
		// Every component, the appended callback included, records the state's name.
		Assert.All(actions, a => Assert.Equal("s_Alarm", a.state));
	}

	[Fact]
	public void ProximityTriggerFiresAtOnceNearTheBoxOrAfterThePlayerWalksOver()
	{
		Load(delegate
		{
			// The chest sits 6 units along z; the player stops at z 4, 2 units short of it, when
			// it walks over.
			GameObject box = new GameObject("Chest");
			box.transform.position = new Vector3(0, 0, 6);
			box.AddComponent<BoxCollider>();
			box.AddComponent<ProximityTriggerBox>().signal = "s_ChestOpened";
		});
		List<string> signals = new List<string>();
		GameController.get.signalEvent += signals.Add;
		// Hitting the chest from afar starts a walk instead of sending the signal at once.
		Game.Do("hit Chest");
		Assert.Empty(signals);
		Assert.True(Player.get.position.z > 1);	// on the way
		Game.Do("wait 3");
		Assert.Equal(new[] { "s_ChestOpened" }, signals);
		AssertNear(new Vector3(0, 0, 4), Player.get.position);	// within range (1.5) of the box
		Game.Do("hit Chest");	// near: no walk
		Assert.Equal(2, signals.Count);
		AssertNear(new Vector3(0, 0, 4), Player.get.position);
	}

	[Fact]
	public void InfoControllerVariablesNotifySubscribersAndSurviveStorage()
	{
		Load();
		InfoController info = InfoController.get;
		List<string> changes = new List<string>();
		// Whole-name subscribers get the old and new value; partial subscribers also get the full
		// name, so Node matches Dialogue.Node.Seen.
		info.SubscribeToVariable("gold", delegate (float before, float after) { changes.Add("gold " + before + ">" + after); });
		info.SubscribeToPartialVariable("Node", delegate (string name, float before, float after) { changes.Add(name + " " + before + ">" + after); });
		PartialVariableChanged gone = delegate { changes.Add("gone"); };
		info.SubscribeToPartialVariable("Seen", gone);
		// Removing the Seen handler through UnsubscribeFromVariable works for a partial
		// subscription too, as no "gone" entry appears.
		info.UnsubscribeFromVariable("Seen", gone);
		info.SetVariable("gold", 2);
		// 2 plus 5 would be 7; with the last two arguments 0 and 4 the result is 4, giving the
		// entry "gold 2>4".
		info.ModifyVariable("gold", 5, 0, 4);
		info.SetVariable("Dialogue.Node.IsSelected", true);	// a bool: stored, not notified
		info.SetVariable("Dialogue.Node.Seen", 1f);
		// Modifying a string variable with a string appends: Sir, then Sir John.
		info.ModifyVariable("title", "Sir");
		info.ModifyVariable("title", " John");
		Assert.Equal(new[] { "gold 0>2", "gold 2>4", "Dialogue.Node.Seen 0>1" }, changes.ToArray());
		Assert.Equal(4f, info.GetVariable<float>("gold"));
		Assert.True(info.IsVariableSet("Dialogue.Node.IsSelected"));
		Assert.Equal("Sir John", info.GetVariable<string>("title"));
		// Reading a string as a float, or reading a missing variable, gives 0.
		Assert.Equal(0f, info.GetVariable<float>("title"));
		Assert.Equal(0f, info.GetVariable("missing"));

		// Save and then Load bring gold back to 4 after it was set to 1, and the subscription
		// still fires later, from the restored value.
		Assert.True(Storage.Save(info));
		info.SetVariable("gold", 1);
		Assert.True(Storage.Load(info));
		Assert.Equal(4f, info.GetVariable<float>("gold"));
		Assert.Equal("Sir John", info.GetVariable<string>("title"));
		info.SetVariable("gold", 9);
		Assert.Equal("gold 4>9", changes[changes.Count - 1]);
	}

	// ---- rules the jobs rest on ----

	[Fact]
	public void QueueRunsInstantActionsInOneFrameAndHoldsBehindAnUnfinishedOne()
	{
		Agent guard = Load();
		List<string> log = new List<string>();
		CallbackAction a = new CallbackAction(delegate { log.Add("a"); });
		WaitAction wait = new WaitAction(0.1f);
		Queue(guard, a, wait, new CallbackAction(delegate { log.Add("c"); }));
		// true puts front ahead of a, so it runs first.
		guard.AddAction(new CallbackAction(delegate { log.Add("front"); }), true);
		// b goes right behind the wait, before c.
		guard.AddAction(new CallbackAction(delegate { log.Add("b"); }), wait);
		guard.AddAction(new CallbackAction(delegate { log.Add("lost"); }), new WaitAction(1));	// behind an action not queued
		Engine.Step();
		// The first step runs front and a, then stops at the 0.1 s wait.
		Assert.Equal(new[] { "front", "a" }, log.ToArray());
		Engine.Step();
		Engine.Step();
		// 0.1 s is two frames, after which b and c run in one step.
		Assert.Equal(new[] { "front", "a", "b", "c" }, log.ToArray());
	}

	/// <summary>Counts Init and Done calls.</summary>
	class Counted : WaitAction
	{
		public int inits, dones;
		public Counted() : base(10) { }
		/// <summary>
		/// The base is called first so the wait behaves as usual, and the counters only observe it.
		/// </summary>
		public override void Init(Agent agent) { base.Init(agent); inits++; }
		public override void Done(Agent agent) { base.Done(agent); dones++; }
	}

	[Fact]
	public void ClearingTheQueueEndsOnlyTheStartedActions()
	{
		Agent guard = Load();
		Counted running = new Counted(), waiting = new Counted();
		Queue(guard, running, waiting);
		Engine.Step();
		// Cleared after one step, the started action gets Done once, while the one behind it is
		// dropped without Init or Done.
		guard.ClearQueue();
		Assert.Equal(1, running.inits);
		Assert.Equal(1, running.dones);
		Assert.Equal(0, waiting.inits + waiting.dones);
		Engine.Step();
		// The cleared action is not started again on the next step.
		Assert.Equal(1, running.inits);
	}

	[Fact]
	public void SendSignalReachesOtherAgentsAndWaitsForItsOwnState()
	{
		Agent guard = Load(delegate (Agent g)
		{
			State(g, "s_Alarm", new Vector3(1, 0, 1));
			// The cook is filled with only a scene, and gets two states: s_Dinner and one named
			// Bell.
			Agent cook = Engine.Fill(new GameObject("Cook").AddComponent<Agent>(), "{ \"scene\": \"Interior\" }");
			State(cook, "s_Dinner", new Vector3(4, 0, 4));
			State(cook, "Bell", new Vector3(7, 0, 7));
		});
		Agent cook = GameController.get.agents.Find(a => a.name == "Cook");
		List<string> signals = new List<string>();
		GameController.get.signalEvent += signals.Add;
		InfoController.get.SetVariable("meal", "Dinner");
		List<int> reached = new List<int>();
		// Bell is sent as written, #meal takes its name from the variable meal, and the true flag
		// makes the guard wait for its own state of that signal.
		Queue(guard, new SendSignalAction("Bell"), new SendSignalAction("#meal", true), Mark(reached), new SendSignalAction("Alarm", true), Mark(reached));
		Engine.Step();
		// Bell went out without a prefix, while Dinner and Alarm gained s_.
		Assert.Equal(new[] { "Bell", "s_Dinner", "s_Alarm" }, signals.ToArray());
		AssertNear(new Vector3(4, 0, 4), cook.position);	// the cook's states, one after the other
		Assert.Single(reached);	// no own state "s_Dinner": on at once
		AssertNear(new Vector3(1, 0, 1), guard.position);	// its own state took the place of the rest of the queue
		Engine.Step();
		// The second mark never runs, because the s_Alarm state replaced the queue that held it.
		Assert.Single(reached);
	}

	[Fact]
	public void VariableConditionOperators()
	{
		Load();
		InfoController.get.SetVariable("n", 3);
		InfoController.get.SetVariable("flag", true);
		InfoController.get.SetVariable("word", "yes");
		Func<VARIABLE_CONDITION, string, float, bool> test = delegate (VARIABLE_CONDITION c, string v, float value)
		{
			// The condition object is returned where a bool is expected, so it converts
			// implicitly; the checks read n as 3, flag as true and word as a string.
			return new VariableCondition { condition = c, variable = v, value = value };
		};
		// NONE holds even for a missing variable.
		Assert.True(test(VARIABLE_CONDITION.NONE, "missing", 0));
		Assert.True(test(VARIABLE_CONDITION.IF, "n", 0));
		Assert.True(test(VARIABLE_CONDITION.IF, "flag", 0));
		Assert.False(test(VARIABLE_CONDITION.IF, "word", 0));
		Assert.True(test(VARIABLE_CONDITION.IF_NOT, "missing", 0));
		Assert.False(test(VARIABLE_CONDITION.IF_NOT, "n", 0));
		Assert.True(test(VARIABLE_CONDITION.GREATER_THEN, "n", 2.9f));
		Assert.False(test(VARIABLE_CONDITION.GREATER_THEN, "n", 3));
		Assert.True(test(VARIABLE_CONDITION.GREATER_THEN_EQUAL, "n", 3));
		Assert.False(test(VARIABLE_CONDITION.GREATER_THEN_EQUAL, "n", 3.1f));
		Assert.True(test(VARIABLE_CONDITION.LESS_THEN, "n", 3.1f));
		Assert.False(test(VARIABLE_CONDITION.LESS_THEN, "n", 3));
		Assert.True(test(VARIABLE_CONDITION.LESS_THEN_EQUAL, "n", 3));
		Assert.False(test(VARIABLE_CONDITION.LESS_THEN_EQUAL, "n", 2.9f));
		Assert.True(test(VARIABLE_CONDITION.EQUAL, "n", 3));
		Assert.False(test(VARIABLE_CONDITION.EQUAL, "n", 4));
		Assert.True(test(VARIABLE_CONDITION.EQUAL, "word", 0));	// a string reads as 0
	}

	static void AssertSameData(IStorable expected, IStorable actual)
	{
		// ToString must match, then every storage entry is compared with object.Equals, so a boxed
		// number must come back with the same type as well as the same value.
		Assert.Equal(expected.ToString(), actual.ToString());
		Hashtable a = expected.storageData, b = actual.storageData;
		Assert.Equal(a.Count, b.Count);
		foreach (DictionaryEntry entry in a)
			Assert.True(Equals(entry.Value, b[entry.Key]), actual.GetType() + "." + entry.Key + ": " + entry.Value + " came back as " + b[entry.Key]);
	}

	[Fact]
	public void SavingAnAgentBringsBackItsQueueOfActions()
	{
		Agent guard = Load();
		AgentAction[] actions = {
			new MoveAction(new Vector3(4, 0, 0), MovementType.FAST), new WaitAction(5), new RotateAction(RotationType.LOOK_AT_OBJECT, 1, Vector3.one, "Door"),
			new TeleportAction(Vector3.one), new PlayAudioAction("_PlayerMoveSound", true), new AnimationAction("Idle", true, false, true, 0.3f),
			new SendSignalAction("s_Go", true), new ChangeSettingsAction(SettingsValue.FALSE, VariableOperation.MODIFY, "gold", "2"),
			new CallbackAction(), new DebugAction("d"), new LoadLevelAction("Help", new[] { "Harbour", "Dock" }), new NotificationAction("Loading", true),
			new TimeScaleAction(0.5f), new StartConversationAction("Advisor", true), new ChangePlayerTemplateAction(TemplateID.Player),
			new MiscAction(MiscAction.Type.START_ANIMATION, "Fan", "Spin"), new ObjectMoveAction(ObjectMoveAction.ActionType.SET_LOCAL_POSITION, "Lamp", Vector3.up, Scene.Help),
			new ObjectScriptAction(ObjectScriptAction.ActionType.DISABLE, "Lamp", Scene.Interior), new ObjectVisibilityAction(ObjectVisibilityAction.ActionType.HIDE, "Lamp", Scene.None),
			new ParticleAction(ParticleAction.ActionType.STOP, "Lamp", Scene.Area, true, false) };
		// Twenty actions of every kind, saved while the first one, a fast walk to x 4, is under
		// way.
		Queue(guard, actions);
		Frames(10);	// half way along the walk
		Vector3 position = guard.position;
		// Storage.data is taken before saving; matching it after loading shows Load read back
		// everything Save wrote.
		string data = Storage.data;
		Assert.True(Storage.Save(guard));
		guard.ClearQueue();
		// Emptying the queue and moving the guard to the origin ensure that the checks below see
		// loaded values.
		guard.position = Vector3.zero;
		Assert.True(Storage.Load(guard));
		Assert.Equal(data, Storage.data);	// all read back
		AssertNear(position, guard.position);
		AssertQueue(guard, actions);
		Frames(20);
		AssertNear(new Vector3(4, 0, 0), guard.position);	// the walk goes on from where it was
	}

	static void AssertQueue(Agent agent, AgentAction[] expected)
	{
		// The private actionQueue field is read by reflection to compare the restored queue
		// directly.
		List<AgentAction> queue = (List<AgentAction>)typeof(Agent).GetField("actionQueue", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(agent);
		// The walk added its walk animation in front of it, which ran at once.
		Assert.Equal(expected.Length, queue.Count);
		// Order matters: each saved action is compared with the one at the same index.
		for (int i = 0; i < expected.Length; i++) AssertSameData(expected[i], queue[i]);
	}
}
