using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Sound, voice and the visual components, in the state the engine stand-in keeps.</summary>
public class SoundTests
{
	/// <summary>A fresh engine with the host's scene table and one more scene built by build, loaded.</summary>
	static void StartScene(Action build)
	{
		Environment.SetEnvironmentVariable("STUB_STEAM_LANGUAGE", "english");
		Engine.Reset();
		Scenes.Register();
		Engine.AddScene("SoundTest", build);
		Engine.Start("SoundTest");
		Engine.Step();
	}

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

	static AudioSource[] SoundSources()
	{
		return Sound.get.GetComponents(typeof(AudioSource)).Cast<AudioSource>().ToArray();
	}

	[Fact]
	public void TheGameMenuSoundToggleSilencesMusicAndEffects()
	{
		Game.Start();
		Game.Click("Play");
		AudioSource[] sources = SoundSources();
		Assert.Equal(2, sources.Length);
		Assert.True(sources[0].isPlaying && sources[0].loop, "the music does not play");
		Assert.Contains(sources[1].oneShots, c => c.name == "menuPlayButton");
		Game.Click("ToggleOff");
		Game.Click(Local.STR["StartYourCampaign"]);
		Engine.Run(1);
		Assert.Equal("Region", Game.scene);
		Game.Click(Local.STR["GameMenu"]);
		Assert.Contains(sources[1].oneShots, c => c.name == "gameMenuButton");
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
			Game.Start(null, "danish");
			Game.Click("Spil");
			Assert.Equal("Init", Game.scene);
			Assert.Equal(new[] { "menuPlayButton", "introDanish" }, SoundSources()[1].oneShots.Select(c => c.name));
		}
		finally
		{
			LocalizationController.get.ChangeLanguage("English", "English");
		}
	}

	[Fact]
	public void ALevelLoadFadesTheMasterVolumeOutAndBack()
	{
		StartScene(() => Add<AudioSourceExt>("Radio", "{ \"audioClip\": \"Shared Assets/Sounds/_PlayerMoveSound\", \"loop\": true, \"volume\": 0.5 }"));
		AudioController.get.PlaySound("_PlayerMoveSound");
		AudioSource named = AudioController.get.GetComponent(typeof(AudioSource)) as AudioSource;
		AudioSource radio = GameObject.Find("Radio").GetComponent(typeof(AudioSource)) as AudioSource;
		Assert.True(named.isPlaying && radio.isPlaying);
		Assert.Equal(0.5f, radio.volume);
		LevelLoader.get.Load("SoundTest");
		float quietest = 1f, quietestRadio = 1f;
		for (int frame = 0; frame < 40; frame++)
		{
			Engine.Step();
			quietest = Mathf.Min(quietest, named.volume);
			if (radio) quietestRadio = Mathf.Min(quietestRadio, radio.volume);
		}
		Assert.Equal(0f, quietest);
		Assert.True(quietestRadio < 0.1f, "the AudioSourceExt did not follow the master volume");
		Assert.Equal(1f, AudioController.get.masterVolume);
		Assert.Equal(1f, named.volume);
		radio = GameObject.Find("Radio").GetComponent(typeof(AudioSource)) as AudioSource;
		Assert.Equal(0.5f, radio.volume);
	}

	/// <summary>A screen that draws the read-aloud button of two lines of the dialogue demo.</summary>
	class ReadAloud : MonoBehaviour
	{
		void OnGUI()
		{
			UtilitiesText2Speech.DrawText2SpeechButton(new Vector2(100, 100), true, "demo_01", "demo_02");
		}
	}

	[Fact]
	public void TheReadAloudButtonPlaysTheLinesInDanishAndASecondClickStopsThem()
	{
		StartScene(() => Add<ReadAloud>("ReadAloud"));
		Assert.DoesNotContain(GUI.controls, c => c.kind == "Button");
		try
		{
			LocalizationController.get.ChangeLanguage("Danish", "Danish");
			Engine.Step();
			GUI.Click(GUI.controls.FindIndex(c => c.kind == "Button"));
			Engine.Run(2.5f);
			AudioSource voice = VoiceController.get.GetComponent(typeof(AudioSource)) as AudioSource;
			Assert.True(voice.isPlaying);
			Assert.Equal("demo_02", voice.clip.name);
			Assert.True(VoiceController.get.IsAlreadyPlayingOneOfAudioIds(true, new[] { "demo_02" }));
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

	[Fact]
	public void ASoundZonePlaysAndFadesByTheListenersPosition()
	{
		StartScene(() =>
		{
			Add<AudioListener>("Listener").transform.position = new Vector3(20, 0, 0);
			Add<SoundZone>("Zone", "{ \"radiusMinVolume\": 5, \"radiusMaxVolume\": 2, \"ambientSounds\": [ { \"clipName\": \"_PlayerMoveSound\", \"volume\": 0.8 } ] }");
		});
		Transform listener = GameObject.Find("Listener").transform;
		AudioSource ambient = GameObject.Find("Zone").GetComponent(typeof(AudioSource)) as AudioSource;
		Engine.Run(1);
		Assert.False(ambient.isPlaying);
		listener.position = new Vector3(0, 0, 1);
		Engine.Run(2);
		Assert.True(ambient.isPlaying && ambient.loop);
		Assert.Equal(0.8f, ambient.volume, 3);
		listener.position = new Vector3(0, 5, 3.5f);
		Engine.Run(2);
		Assert.Equal(0.4f, ambient.volume, 3);
		listener.position = new Vector3(-9, 0, 0);
		for (int i = 0; i < 40; i++) { Engine.Step(); Console.WriteLine("DBG " + Time.realtimeSinceStartup + " " + ambient.isPlaying + " " + ambient.volume + " " + AudioController.get.listenerPosition.x); }
		Assert.False(ambient.isPlaying);
	}

	[Fact]
	public void AudioControllerPlaysAndStopsSoundsByNameAndScalesZonesByTheEnvironmentalVolume()
	{
		StartScene(() =>
		{
			Add<AudioListener>("Listener");
			Add<SoundZone>("Zone", "{ \"ambientSounds\": [ { \"clipName\": \"_PlayerMoveSound\" } ] }");
		});
		AudioController.get.PlaySound("NoSuchSound");
		Assert.Null(AudioController.get.GetComponent(typeof(AudioSource)));
		AudioController.get.PlaySound("_PlayerMoveSound");
		AudioSource named = AudioController.get.GetComponent(typeof(AudioSource)) as AudioSource;
		Assert.True(named.isPlaying);
		AudioController.get.StopSound("_PlayerMoveSound");
		Assert.False(named.isPlaying);
		AudioController.get.PlaySound("_PlayerMoveSound");
		Assert.Single(AudioController.get.GetComponents(typeof(AudioSource)));
		Assert.True(named.isPlaying);

		AudioSource ambient = GameObject.Find("Zone").GetComponent(typeof(AudioSource)) as AudioSource;
		Engine.Run(2);
		Assert.Equal(1f, ambient.volume, 3);
		AudioController.get.environmentalVolume = 0.25f;
		Engine.Run(0.5f);
		Assert.Equal(0.25f, ambient.volume, 3);
		AudioController.get.masterVolume = 0.5f;
		Assert.Equal(0.125f, ambient.volume, 3);
		Assert.Equal(0.5f, named.volume, 3);
	}

	/// <summary>An item of the picker with a fixed weight.</summary>
	class Weight : IRandomPickerItem
	{
		public float weight;
		public float GetProbability() { return weight; }
	}

	[Fact]
	public void RandomSoundsArePickedByWeightAndPlayOnlyWhileTheListenerIsInTheZone()
	{
		RandomPicker picker = new RandomPicker(new IRandomPickerItem[] { new Weight { weight = 0 }, new Weight { weight = 2 }, new Weight { weight = 0 }, new Weight { weight = 1 } });
		int[] counts = new int[4];
		for (int i = 0; i < 300; i++) counts[picker.Pick()]++;
		Assert.Equal(0, counts[0] + counts[2]);
		Assert.InRange(counts[1], 150, 250);
		Assert.Equal(-1, new RandomPicker(new IRandomPickerItem[] { new Weight() }).Pick());

		StartScene(() =>
		{
			Add<AudioListener>("Listener").transform.position = new Vector3(20, 0, 0);
			Add<SoundZone>("Zone", "{ \"randomSounds\": [ { \"clipName\": \"_PlayerMoveSound\", \"initialPauseMin\": 0.5, \"initialPauseMax\": 0.5 } ] }");
		});
		AudioSource random = GameObject.Find("Zone").GetComponent(typeof(AudioSource)) as AudioSource;
		Engine.Run(2);
		Assert.False(random.isPlaying);
		GameObject.Find("Listener").transform.position = Vector3.zero;
		bool played = false;
		for (int frame = 0; frame < 40 && !played; frame++)
		{
			Engine.Step();
			played = random.isPlaying;
		}
		Assert.True(played, "the random sound did not play");
		Engine.Run(1.1f);
		Assert.False(random.isPlaying);
	}

	[Fact]
	public void AnimationSoundsFollowTheAnimations()
	{
		StartScene(() => Add<AnimationSound>("Puppet"));
		AnimationSound sound = GameObject.Find("Puppet").GetComponent(typeof(AnimationSound)) as AnimationSound;
		sound.Play("Walk", true);
		Assert.Null(sound.GetComponent(typeof(AudioSource)));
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
		Assert.Equal(time, source.time);
		sound.Play("Idle", 1f, false);
		Engine.Run(0.5f);
		Assert.InRange(source.volume, 0.4f, 0.6f);
		Assert.True(source.isPlaying);
		Engine.Run(0.7f);
		Assert.False(source.isPlaying);
	}

	[Fact]
	public void VoicesFollowTheVoiceLanguageAndStopOnRequest()
	{
		StartScene(() => { });
		try
		{
			LocalizationController.get.ChangeLanguage("English", "Danish");
			VoiceController.get.Play("demo_01", true);
			AudioSource voice = VoiceController.get.GetComponent(typeof(AudioSource)) as AudioSource;
			Assert.Same(Resources.Load("Voice/Danish/demo_01", typeof(AudioClip)), voice.clip);
			Assert.True(VoiceController.get.IsAlreadyPlayingOneOfAudioIds(true, new[] { "demo_01" }));
			Assert.False(VoiceController.get.IsAlreadyPlayingOneOfAudioIds(false, new[] { "demo_01" }));
			Engine.Run(2.5f);
			Assert.False(voice.isPlaying);
			Assert.False(VoiceController.get.IsAlreadyPlayingOneOfAudioIds(true, new[] { "demo_01" }));
			VoiceController.get.PlaySequence(true, "demo_01", "demo_02");
			VoiceController.get.Stop();
			Engine.Run(0.5f);
			Assert.False(voice.isPlaying);
		}
		finally
		{
			LocalizationController.get.ChangeLanguage("English", "English");
		}
	}
}
