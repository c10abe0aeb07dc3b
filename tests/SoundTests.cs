/*
 * Checks the game's sound, voice and visual-effect components by building small scenes in the
 * engine, stepping frames or game time, and reading back the state of audio sources, GUI controls,
 * materials and transforms. StartScene resets the engine, registers the host's scenes plus one
 * built by the caller, and loads that one. Add creates one object with one component whose fields
 * are filled from JSON. Physics.hitName and Input.SetMousePosition set what the pointer is over
 * and where it is. Tests that switch the language or the software cursor change settings that
 * outlive the scene, so they set them back in finally blocks.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Sound, voice and the visual components, in the state the engine stand-in keeps.</summary>
public class SoundTests
{
	/// <summary>A fresh engine with the host's scene table and one more scene built by build, loaded.</summary>
	static void StartScene(Action build)
	{
		// Set before Engine.Reset so each fresh engine starts with English, whatever language an
		// earlier test switched to.
		Environment.SetEnvironmentVariable("STUB_STEAM_LANGUAGE", "english");
		Engine.Reset();
		Scenes.Register();
		// The host's scenes stay registered alongside this one, so a test can also reload it by
		// name, as the level-load test does with SoundTest.
		Engine.AddScene("SoundTest", build);
		Engine.Start("SoundTest");
		// One frame is stepped so the scene's components have run once before the test reads them.
		Engine.Step();
	}

	/// <summary>
	/// Creates a new object carrying only T and fills T's fields from json; the default empty
	/// object leaves every field as the component sets it.
	/// </summary>
	static T Add<T>(string name, string json = "{}") where T : Component
	{
		return Engine.Fill(new GameObject(name).AddComponent(typeof(T)) as T, json);
	}

	/// <summary>Clicks the control and lets the one frame pass that handles the click.</summary>
	static void ClickNow(string text)
	{
		Game.Control(text);
		GUI.Click(Game.Find(text));
		Engine.Step();
	}

	/// <summary>
	/// Index 0 is the looping music and index 1 the source that plays effects as one-shots, the
	/// order the first test relies on.
	/// </summary>
	static AudioSource[] SoundSources()
	{
		return Sound.get.GetComponents(typeof(AudioSource)).Cast<AudioSource>().ToArray();
	}

	[Fact]
	public void TheGameMenuSoundToggleSilencesMusicAndEffects()
	{
		Game.Start();
		Game.Click(Local.STR["Play_DemoVersion"]);
		// The array is taken once and checked again after the scene changes to Region, so the same
		// two sources outlive the load.
		AudioSource[] sources = SoundSources();
		Assert.Equal(2, sources.Length);
		Assert.True(sources[0].isPlaying && sources[0].loop, "the music does not play");
		// oneShots records each clip played as a one-shot on that source, here the play button's
		// click.
		Assert.Contains(sources[1].oneShots, c => c.name == "menuPlayButton");
		Game.Click("ToggleOff");
		Game.Click(Local.STR["StartYourCampaign"]);
		Engine.Run(1);
		Assert.Equal("Region", Game.scene);
		Game.Click(Local.STR["GameMenu"]);
		Assert.Contains(sources[1].oneShots, c => c.name == "gameMenuButton");
		// Muting sets the volume of both sources to 0 but leaves the music playing, so turning
		// sound back on only has to restore the volume to 1.
		ClickNow(Local.STR["SoundToggleOff"]);
		Assert.All(sources, s => Assert.Equal(0f, s.volume));
		Assert.True(sources[0].isPlaying, "muting stopped the music");
		ClickNow(Local.STR["SoundToggleOn"]);
		Assert.All(sources, s => Assert.Equal(1f, s.volume));
	}

	[Fact]
	public void TheIntroSpeaksInTheChosenLanguage()
	{
		try
		{
			// The language is chosen at start, so the demo button carries its Danish label and the
			// intro clip is picked for that language.
			Game.Start(null, "danish");
			Game.Click("Spil demoversion");
			Assert.Equal("Init", Game.scene);
			// The effects source holds both clips in play order: the button click, then the Danish
			// intro.
			Assert.Equal(new[] { "menuPlayButton", "introDanish" }, SoundSources()[1].oneShots.Select(c => c.name));
		}
		finally
		{
			// The language setting outlives the engine reset, so it is put back to English even
			// when an assert fails.
			LocalizationController.get.ChangeLanguage("English", "English");
		}
	}

	[Fact]
	public void ALevelLoadFadesTheMasterVolumeOutAndBack()
	{
		// The radio's own volume of 0.5 is what the master fade scales; after the load it must be
		// back at 0.5, not 1.
		StartScene(() => Add<AudioSourceExt>("Radio", "{ \"audioClip\": \"Shared Assets/Sounds/_PlayerMoveSound\", \"loop\": true, \"volume\": 0.5 }"));
		AudioController.get.PlaySound("_PlayerMoveSound");
		AudioSource named = AudioController.get.GetComponent(typeof(AudioSource)) as AudioSource;
		AudioSource radio = GameObject.Find("Radio").GetComponent(typeof(AudioSource)) as AudioSource;
		Assert.True(named.isPlaying && radio.isPlaying);
		Assert.Equal(0.5f, radio.volume);
		LevelLoader.get.Load("SoundTest");
		float quietest = 1f, quietestRadio = 1f;
		// Forty frames cover the fade out, the reload and the fade back in; the lowest volume seen
		// on each source is kept.
		for (int frame = 0; frame < 40; frame++)
		{
			Engine.Step();
			quietest = Mathf.Min(quietest, named.volume);
			// The reload destroys the old Radio, and a destroyed object tests false, so its volume
			// is read only while it still exists.
			if (radio) quietestRadio = Mathf.Min(quietestRadio, radio.volume);
		}
		// The named sound must reach exactly 0; the radio only has to fall below 0.1, since the
		// sampled frames may miss its lowest point.
		Assert.Equal(0f, quietest);
		Assert.True(quietestRadio < 0.1f, "the AudioSourceExt did not follow the master volume");
		Assert.Equal(1f, AudioController.get.masterVolume);
		Assert.Equal(1f, named.volume);
		// Found again because the reloaded scene built a new Radio, whose volume is its own 0.5
		// under a master volume of 1.
		radio = GameObject.Find("Radio").GetComponent(typeof(AudioSource)) as AudioSource;
		Assert.Equal(0.5f, radio.volume);
	}

	/// <summary>A screen that draws the read-aloud button of two lines of the dialogue demo.</summary>
	class ReadAloud : MonoBehaviour
	{
		/// <summary>
		/// Runs on each GUI pass and asks for the button at (100, 100) for the two voice ids, which
		/// play one after the other.
		/// </summary>
		void OnGUI()
		{
			UtilitiesText2Speech.DrawText2SpeechButton(new Vector2(100, 100), true, "demo_01", "demo_02");
		}
	}

	[Fact]
	public void TheReadAloudButtonPlaysTheLinesInDanishAndASecondClickStopsThem()
	{
		StartScene(() => Add<ReadAloud>("ReadAloud"));
		// In English no button is drawn for these ids; only after the switch to Danish and one
		// frame does a Button appear.
		Assert.DoesNotContain(GUI.controls, c => c.kind == "Button");
		try
		{
			LocalizationController.get.ChangeLanguage("Danish", "Danish");
			Engine.Step();
			GUI.Click(GUI.controls.FindIndex(c => c.kind == "Button"));
			// 2.5 seconds take playback past the first line, so the clip now playing is demo_02.
			Engine.Run(2.5f);
			AudioSource voice = VoiceController.get.GetComponent(typeof(AudioSource)) as AudioSource;
			Assert.True(voice.isPlaying);
			Assert.Equal("demo_02", voice.clip.name);
			Assert.True(VoiceController.get.IsAlreadyPlayingOneOfAudioIds(true, new[] { "demo_02" }));
			// The same button now stops playback; two frames pass before the voice source reports
			// it stopped and neither id counts as playing.
			GUI.Click(GUI.controls.FindIndex(c => c.kind == "Button"));
			Engine.Step();
			Engine.Step();
			Assert.False(voice.isPlaying);
			Assert.False(VoiceController.get.IsAlreadyPlayingOneOfAudioIds(true, new[] { "demo_01", "demo_02" }));
		}
		finally
		{
			LocalizationController.get.ChangeLanguage("English", "English");
		}
	}

	/// <summary>
	/// The zone sits at the origin, playing at its top volume of 0.8 within 2 units and not at all
	/// beyond 5.
	/// </summary>
	[Fact]
	public void ASoundZonePlaysAndFadesByTheListenersPosition()
	{
		StartScene(() =>
		{
			Add<AudioController>("AudioController");
			Add<AudioListener>("Listener").transform.position = new Vector3(20, 0, 0);
			Add<SoundZone>("Zone", "{ \"radiusMinVolume\": 5, \"radiusMaxVolume\": 2, \"ambientSounds\": [ { \"clipName\": \"_PlayerMoveSound\", \"volume\": 0.8 } ] }");
		});
		Transform listener = GameObject.Find("Listener").transform;
		AudioSource ambient = GameObject.Find("Zone").GetComponent(typeof(AudioSource)) as AudioSource;
		// At distance 20 the listener is past radiusMinVolume 5, so the ambient source stays
		// silent.
		Engine.Run(1);
		Assert.False(ambient.isPlaying);
		listener.position = new Vector3(0, 0, 1);
		Engine.Run(2);
		Assert.True(ambient.isPlaying && ambient.loop);
		// At distance 1, inside radiusMaxVolume 2, the clip loops at its full 0.8.
		Assert.Equal(0.8f, ambient.volume, 3);
		listener.position = new Vector3(0, 5, 3.5f);
		Engine.Run(2);
		// The height of 5 is left out of the distance: the listener counts as 3.5 from the zone,
		// halfway between radius 2 and radius 5, which gives half of 0.8.
		Assert.Equal(0.4f, ambient.volume, 3);
		listener.position = new Vector3(-9, 0, 0);
		Engine.Run(2);
		// At distance 9 the listener is out of range again and the ambient source stops.
		Assert.False(ambient.isPlaying);
	}

	[Fact]
	public void AudioControllerPlaysAndStopsSoundsByNameAndScalesZonesByTheEnvironmentalVolume()
	{
		StartScene(() =>
		{
			Add<AudioController>("AudioController");
			Add<AudioListener>("Listener");
			Add<SoundZone>("Zone", "{ \"ambientSounds\": [ { \"clipName\": \"_PlayerMoveSound\" } ] }");
		});
		// An unknown name plays nothing and adds no AudioSource to the controller.
		AudioController.get.PlaySound("NoSuchSound");
		Assert.Null(AudioController.get.GetComponent(typeof(AudioSource)));
		AudioController.get.PlaySound("_PlayerMoveSound");
		AudioSource named = AudioController.get.GetComponent(typeof(AudioSource)) as AudioSource;
		Assert.True(named.isPlaying);
		AudioController.get.StopSound("_PlayerMoveSound");
		Assert.False(named.isPlaying);
		AudioController.get.PlaySound("_PlayerMoveSound");
		// Playing the same name again reuses its stopped source instead of adding a second one.
		Assert.Single(AudioController.get.GetComponents(typeof(AudioSource)));
		Assert.True(named.isPlaying);

		AudioSource ambient = GameObject.Find("Zone").GetComponent(typeof(AudioSource)) as AudioSource;
		Engine.Run(2);
		// A zone sound without its own volume plays at 1 while the environmental and master
		// volumes are both 1.
		Assert.Equal(1f, ambient.volume, 3);
		AudioController.get.environmentalVolume = 0.25f;
		Engine.Run(0.5f);
		Assert.Equal(0.25f, ambient.volume, 3);
		AudioController.get.masterVolume = 0.5f;
		// Zone sounds take both factors, 1 × 0.25 × 0.5 = 0.125, while the named sound takes only
		// the master volume, 0.5; both change at once, without a frame passing.
		Assert.Equal(0.125f, ambient.volume, 3);
		Assert.Equal(0.5f, named.volume, 3);
	}

	/// <summary>An item of the picker with a fixed weight.</summary>
	class Weight : IRandomPickerItem
	{
		/// <summary>
		/// Returned as the item's probability; an item of weight 0 is never picked.
		/// </summary>
		public float weight;
		public float GetProbability() { return weight; }
	}

	[Fact]
	public void RandomSoundsArePickedByWeightAndPlayOnlyWhileTheListenerIsInTheZone()
	{
		// Weights 0, 2, 0 and 1 make index 1 twice as likely as index 3, about 200 of 300 picks,
		// hence the range 150 to 250.
		RandomPicker picker = new RandomPicker(new IRandomPickerItem[] { new Weight { weight = 0 }, new Weight { weight = 2 }, new Weight { weight = 0 }, new Weight { weight = 1 } });
		int[] counts = new int[4];
		for (int i = 0; i < 300; i++) counts[picker.Pick()]++;
		Assert.Equal(0, counts[0] + counts[2]);
		Assert.InRange(counts[1], 150, 250);
		// With every weight at 0 there is nothing to pick and Pick returns −1.
		Assert.Equal(-1, new RandomPicker(new IRandomPickerItem[] { new Weight() }).Pick());

		StartScene(() =>
		{
			Add<AudioController>("AudioController");
			Add<AudioListener>("Listener").transform.position = new Vector3(20, 0, 0);
			// Equal minimum and maximum pauses make the first wait exactly 0.5 seconds, which
			// waitTime already holds once the scene has started.
			Add<SoundZone>("Zone", "{ \"randomSounds\": [ { \"clipName\": \"_PlayerMoveSound\", \"initialPauseMin\": 0.5, \"initialPauseMax\": 0.5 } ] }");
		});
		AudioSource random = GameObject.Find("Zone").GetComponent(typeof(AudioSource)) as AudioSource;
		Assert.Equal(0.5f, (GameObject.Find("Zone").GetComponent(typeof(SoundZone)) as SoundZone).randomSounds[0].waitTime);
		Engine.Run(2);
		// With the listener at distance 20 the wait passes but the sound does not play.
		Assert.False(random.isPlaying);
		GameObject.Find("Listener").transform.position = Vector3.zero;
		bool played = false;
		// Stepped frame by frame so the moment it starts is caught; the loop ends as soon as it
		// plays.
		for (int frame = 0; frame < 40 && !played; frame++)
		{
			Engine.Step();
			played = random.isPlaying;
		}
		Assert.True(played, "the random sound did not play");
		// After 1.1 more seconds the sound is no longer playing, so a random sound does not loop.
		Engine.Run(1.1f);
		Assert.False(random.isPlaying);
	}

	[Fact]
	public void AnimationSoundsFollowTheAnimations()
	{
		StartScene(() => Add<AnimationSound>("Puppet"));
		AnimationSound sound = GameObject.Find("Puppet").GetComponent(typeof(AnimationSound)) as AnimationSound;
		sound.Play("Walk", true);
		// Before Init there is no table of pairs, so Play adds no AudioSource.
		Assert.Null(sound.GetComponent(typeof(AudioSource)));
		// Walk has two pairs and the first, _PlayerMoveSound, is the one played; Idle has an empty
		// clip name and so plays nothing.
		sound.Init(new[]
		{
			new AnimationSound.AnimationSoundPair { animation = "Walk", clipName = "_PlayerMoveSound" },
			new AnimationSound.AnimationSoundPair { animation = "Walk", clipName = "Other" },
			new AnimationSound.AnimationSoundPair { animation = "Idle", clipName = "" },
		});
		sound.Play("Walk", true);
		AudioSource source = sound.GetComponent(typeof(AudioSource)) as AudioSource;
		Assert.True(source.isPlaying && source.loop);
		Assert.Equal("_PlayerMoveSound", source.clip.name);
		Engine.Run(0.5f);
		float time = source.time;
		sound.Play("Walk", true);
		// Asking for the clip that already plays leaves it running: its time does not jump back.
		Assert.Equal(time, source.time);
		// Idle has no sound, so the Walk sound fades out over 1 second: about half volume at 0.5
		// s, stopped by 1.2 s.
		sound.Play("Idle", 1f, false);
		Engine.Run(0.5f);
		Assert.InRange(source.volume, 0.4f, 0.6f);
		Assert.True(source.isPlaying);
		Engine.Run(0.7f);
		Assert.False(source.isPlaying);
		sound.Play("Walk", true);
		sound.Play("Idle", 1f, false);
		Engine.Run(0.5f);
		sound.Play("Walk", true);	// asked for again while it fades: the fade is called off
		Engine.Run(0.7f);
		Assert.True(source.isPlaying);
		// Calling the fade off restores the full volume of 1 as well as keeping the sound playing.
		Assert.Equal(1f, source.volume);
	}

	[Fact]
	public void VoicesFollowTheVoiceLanguageAndEndWithTheirClip()
	{
		StartScene(() => { });
		try
		{
			// Text in English but voice in Danish: voices follow the second argument.
			LocalizationController.get.ChangeLanguage("English", "Danish");
			VoiceController.get.Play("demo_01", true);
			AudioSource voice = VoiceController.get.GetComponent(typeof(AudioSource)) as AudioSource;
			// The clip is the very asset loaded from the Danish voice folder for this id.
			Assert.Same(Resources.Load("Voice/Danish/demo_01", typeof(AudioClip)), voice.clip);
			Assert.True(VoiceController.get.IsAlreadyPlayingOneOfAudioIds(true, new[] { "demo_01" }));
			// The same id counts as playing only when the first argument is true.
			Assert.False(VoiceController.get.IsAlreadyPlayingOneOfAudioIds(false, new[] { "demo_01" }));
			Engine.Run(2.5f);
			// After 2.5 seconds the clip has ended, the source stops, and the id no longer counts
			// as playing.
			Assert.False(voice.isPlaying);
			Assert.False(VoiceController.get.IsAlreadyPlayingOneOfAudioIds(true, new[] { "demo_01" }));
		}
		finally
		{
			LocalizationController.get.ChangeLanguage("English", "English");
		}
	}

	/// <summary>
	/// Reads sharedMaterial, which after the look components run is each object's own material
	/// rather than the loaded asset, as the asset check in the next test shows.
	/// </summary>
	static Material MaterialOf(string name)
	{
		return (GameObject.Find(name).GetComponent(typeof(MeshRenderer)) as Renderer).sharedMaterial;
	}

	/// <summary>Steps until the last Update ran at that game time.</summary>
	static void StepToUpdateAt(float time)
	{
		while (Time.time - Engine.frameTime < time - 0.01f) Engine.Step();
	}

	[Fact]
	public void TheLookComponentsAnimateTheirOwnMaterialsAndHoldTheirPose()
	{
		// All three renderers start from the same Look/Plain asset, so each component has to
		// animate a copy of its own.
		StartScene(() =>
		{
			string material = "{ \"m_Materials\": [ \"Look/Plain\" ] }";
			GameObject lamp = new GameObject("Lamp");
			Engine.Fill(lamp.AddComponent(typeof(MeshRenderer)), material);
			Engine.Fill(lamp.AddComponent(typeof(ColorAnimator)), "{ \"target\": \"Lamp\", \"mode\": \"SEQUENCE\", \"timeBetweenSequences\": 0.2, \"numberOfEffects\": 1, \"lerpTime\": 0.5, " +
				"\"colors\": [ { \"r\": 1, \"g\": 0, \"b\": 0, \"a\": 1 }, { \"r\": 0, \"g\": 0, \"b\": 1, \"a\": 1 } ] }");
			GameObject sheet = new GameObject("Sheet");
			Engine.Fill(sheet.AddComponent(typeof(MeshRenderer)), material);
			Engine.Fill(sheet.AddComponent(typeof(AnimatedTexture)), "{ \"tiles\": { \"x\": 4, \"y\": 2 }, \"framesPerSec\": 10 }");
			GameObject water = new GameObject("Water");
			Engine.Fill(water.AddComponent(typeof(MeshRenderer)), material);
			Engine.Fill(water.AddComponent(typeof(ScrollingTexture)), "{ \"scrollSpeed\": { \"x\": 0.1, \"y\": 0 } }");
			GameObject arm = new GameObject("Arm");
			arm.transform.parent = water.transform;
			arm.transform.localPosition = new Vector3(1, 0, 0);
			arm.AddComponent(typeof(FreezeLocal));
		});
		// The checks read the state left by the Update at a given game time, not the state after
		// the next step.
		StepToUpdateAt(0.25f);
		// At 10 frames a second, 0.25 s is frame 2; in 4 × 2 tiles that is column 2 of the first
		// row, offset (2/4, 0.5).
		Assert.Equal(new Vector2(0.5f, 0.5f), MaterialOf("Sheet").GetTextureOffset("_MainTex"));
		Assert.Equal(TextureWrapMode.Repeat, MaterialOf("Sheet").GetTexture("_MainTex").wrapMode);
		Color fading = MaterialOf("Lamp").color;
		// Red to blue over lerpTime 0.5 is part way at 0.25 s, so both channels lie strictly
		// between 0 and 1.
		Assert.True(fading.r > 0 && fading.r < 1 && fading.b > 0 && fading.b < 1, "the colour is not between the two: " + fading);
		StepToUpdateAt(0.65f);
		// At 0.65 s the sheet shows frame 6: column 6 mod 4 = 2 of the second row, offset (0.5,
		// 0).
		Assert.Equal(new Vector2(0.5f, 0f), MaterialOf("Sheet").GetTextureOffset("_MainTex"));
		// The water scrolls 0.1 per second on x: 0.1 × 0.65 = 0.065.
		Assert.Equal(0.065f, MaterialOf("Water").GetTextureOffset("_MainTex").x, 4);
		Engine.Run(0.2f);
		// By about 0.85 s the single effect has reached the second colour exactly.
		Assert.Equal(new Color(0, 0, 1, 1), MaterialOf("Lamp").color);
		// The loaded asset is still white, so the animation changed only copies.
		Assert.Equal(Color.white, (Resources.Load("Look/Plain", typeof(Material)) as Material).color);

		Transform armTransform = GameObject.Find("Arm").transform;
		armTransform.localPosition = new Vector3(5, 5, 5);
		GameObject.Find("Water").transform.position = new Vector3(10, 0, 0);
		Engine.Step();
		// FreezeLocal puts the arm back to the local position it started with on each frame, while
		// it still follows its parent: 10 + 1 = 11 on x.
		Assert.Equal(new Vector3(1, 0, 0), armTransform.localPosition);
		Assert.Equal(new Vector3(11, 0, 0), armTransform.position);
	}

	[Fact]
	public void TooltipsShowWhileThePointerIsOverAndFlashesGoWhenNoLongerSeen()
	{
		StartScene(() =>
		{
			Add<Camera>("Main Camera");
			Add<MeshRenderer>("Flash").gameObject.AddComponent(typeof(DestroyWhenInvisible));
			Engine.Fill(Add<BoxCollider>("Sign").gameObject.AddComponent(typeof(TooltipOnMouseOver)), "{ \"tooltipString\": \"Popularity\" }");
		});
		Assert.DoesNotContain(GUI.controls, c => c.text == Local.STR["Popularity"]);
		// The hit name sets which collider the pointer is over.
		Physics.hitName = "Sign";
		Engine.Step();
		// While the pointer is over the sign a label with the localised tooltip text is drawn;
		// once it leaves, the label is gone the next frame.
		Assert.Contains(GUI.controls, c => c.kind == "Label" && c.text == Local.STR["Popularity"]);
		Physics.hitName = null;
		Engine.Step();
		Assert.DoesNotContain(GUI.controls, c => c.text == Local.STR["Popularity"]);
		// While a notification is shown, hovering the sign draws no tooltip.
		GUIController.get.ShowNotification("Wait");
		Physics.hitName = "Sign";
		Engine.Step();
		Assert.DoesNotContain(GUI.controls, c => c.text == Local.STR["Popularity"]);

		// The object stays while its renderer is enabled; disabling the renderer makes
		// DestroyWhenInvisible remove it within one frame.
		Engine.Step();
		Assert.NotNull(GameObject.Find("Flash"));
		(GameObject.Find("Flash").GetComponent(typeof(MeshRenderer)) as Renderer).enabled = false;
		Engine.Step();
		Assert.Null(GameObject.Find("Flash"));
	}

	[Fact]
	public void ImageEffectsDrawTheCamerasFrameThroughTheirMaterials()
	{
		StartScene(() =>
		{
			GameObject camera = new GameObject("Main Camera");
			camera.AddComponent(typeof(Camera));
			Engine.Fill(camera.AddComponent(typeof(TwirlEffect)), "{ \"shader\": \"Shaders/Twirl\", \"angle\": 90 }");
			Engine.Fill(camera.AddComponent(typeof(VortexEffect)), "{ \"shader\": \"Shaders/Vortex\" }");
			Engine.Fill(camera.AddComponent(typeof(SepiaToneEffect)), "{ \"shader\": \"Shaders/Sepia\" }");
		});
		Engine.Step();
		// Each effect draws the frame through its own material, in the order the components were
		// added.
		Assert.Equal(new[] { "Twirl", "Vortex", "Sepia" }, Graphics.blits.Select(m => m.name));
		// The angle of 90 degrees reaches the shader in radians, π/2, carried in the r channel of
		// _Angle.
		Assert.Equal(Mathf.PI / 2, Graphics.blits[0].GetColor("_Angle").r, 4);
	}

	[Fact]
	public void TheSoftwareCursorFollowsWhatThePointerIsOver()
	{
		StartScene(() =>
		{
			Add<Camera>("Main Camera");
			Add<GameController>("GameController");
			Add<MouseCursor>("NormalCursor", "{ \"cursor\": \"Cursors/Normal\" }");
			Add<MouseCursor>("HandCursor", "{ \"cursor\": \"Cursors/Hand\", \"offset\": { \"x\": 4, \"y\": 6 } }");
			Add<MouseController>("MouseController", "{ \"normalCursor\": \"NormalCursor\", \"talkCursor\": \"NormalCursor\", \"walkCursor\": \"NormalCursor\" }");
			Engine.Fill(Add<BoxCollider>("Well").gameObject.AddComponent(typeof(InterestPoint)), "{ \"_cursor\": \"HandCursor\" }");
		});
		try
		{
			// A static option, switched back off in finally so later tests keep the hardware
			// cursor.
			Options.softwareCursor = true;
			Input.SetMousePosition(new Vector3(200, 300, 0));
			Engine.Step();
			Engine.Step();
			// With the software cursor on, the system cursor is hidden and the cursor texture is
			// the last Texture control drawn.
			Assert.False(Screen.showCursor);
			GUI.Control cursor = GUI.controls.Last(c => c.kind == "Texture");
			Assert.Equal("Normal", cursor.text);
			// The mouse y of 300 is measured up from the bottom and becomes GUI row 468, counted
			// down from the top; x stays 200, and the texture is 64 by 64.
			Assert.Equal(new Rect(200, 468, 64, 64), cursor.rect);
			Physics.hitName = "Well";
			Engine.Step();
			Engine.Step();
			cursor = GUI.controls.Last(c => c.kind == "Texture");
			Assert.Equal("Hand", cursor.text);
			// The hand cursor's offset (4, 6) is taken off that point: 200 − 4 = 196 and 468 − 6 =
			// 462.
			Assert.Equal(new Rect(196, 462, 64, 64), cursor.rect);
		}
		finally
		{
			Options.softwareCursor = false;
		}
	}

	[Fact]
	public void ARigGivesItsAnimationsTheirLayersAndItsContainersPickByWeight()
	{
		StartScene(() =>
		{
			GameObject puppet = new GameObject("Puppet");
			puppet.transform.parent = new GameObject("Agent").transform;
			// Wave and Idle share the body settings; the Greet container gives Wave weight 1 and
			// Idle weight 0.
			Engine.Fill(puppet.AddComponent(typeof(RigInformation)), "{ \"hasFacial\": true, " +
				"\"bodyAnimations\": { \"animations\": [ \"Anims/Wave\", \"Anims/Idle\" ], \"wrapMode\": \"ClampForever\", \"speed\": 1, \"layer\": \"BODY\", \"blendMode\": \"Blend\" }, " +
				"\"animationContainers\": [ { \"name\": \"Greet\", \"blendTime\": 0.3, \"animations\": [ { \"animation\": \"Wave\", \"probability\": 1 }, { \"animation\": \"Idle\", \"probability\": 0 } ] } ] }");
			puppet.AddComponent(typeof(AnimationController));
			foreach (string group in new[] { "Face_FaceGroup", "Face_MouthGroup" })
				new GameObject(group).transform.parent = puppet.transform;
			puppet.AddComponent(typeof(CopyFacialGroups));
		});
		RigInformation rig = GameObject.Find("Puppet").GetComponent(typeof(RigInformation)) as RigInformation;
		// The mouth animations are set after the scene starts; Speak plays from this list.
		rig.facialAnimations.mouthAnimations.animations = new[] { Resources.Load("Anims/Talk", typeof(AnimationClip)) as AnimationClip };
		// With Idle at weight 0, twenty picks all give Wave.
		for (int i = 0; i < 20; i++) Assert.Equal("Wave", rig.GetRandomAnimationNameFromContainer("Greet"));
		// An unknown container falls back to Idle, and its blend time to 1.
		Assert.Equal("Idle", rig.GetRandomAnimationNameFromContainer("Dance"));
		Assert.Equal(0.3f, rig.GetAnimationBlendTimeForContainer("Greet"));
		Assert.Equal(1f, rig.GetAnimationBlendTimeForContainer("Dance"));

		AnimationController controller = rig.GetComponent(typeof(AnimationController)) as AnimationController;
		controller.Init(rig);
		controller.Speak("Hello");
		Animation animation = rig.GetComponent(typeof(Animation)) as Animation;
		// After Init each clip is on the layer of its group, body for Wave and mouth for Talk, and
		// mouth clips blend additively.
		Assert.Equal((int)Layer.BODY, animation["Wave"].layer);
		Assert.Equal((int)Layer.MOUTH, animation["Talk"].layer);
		Assert.Equal(AnimationBlendMode.Additive, animation["Talk"].blendMode);
		Assert.True(animation.IsPlaying("Talk"));

		CopyFacialGroups facial = rig.GetComponent(typeof(CopyFacialGroups)) as CopyFacialGroups;
		Transform mouth = rig.transform.Find("Face_MouthGroup");
		mouth.localPosition = new Vector3(0, 1, 0);
		// Init records the mouth group's local position (0, 1, 0); each frame then puts it back
		// there.
		facial.Init();
		mouth.localPosition = new Vector3(0, 2, 0);
		Engine.Step();
		Assert.Equal(new Vector3(0, 1, 0), mouth.localPosition);
	}
}
