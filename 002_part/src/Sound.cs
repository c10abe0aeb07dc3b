/*
 * Central playback point for background music and UI sound effects, reached through Sound.get.
 * Most Play methods play one clip as a one-shot on the shared effects source and do nothing when
 * that clip isn't assigned. The fighting sound is the exception: it takes over the effects source
 * with its own clip and loop flag until StopPlayingFighting. Mute works through the volume of both
 * sources rather than by stopping them.
 */
using UnityEngine;

/// <summary>
/// Persistent singleton that owns one looping music source and one effects source. Both sources are
/// created in Init, which the get calls when it makes the instance.
/// </summary>
public class Sound : MonoBehaviour {
	
	public AudioClip backgroundMusic;
	public AudioClip advisorCardButton;
	public AudioClip advisorStatButton;
	public AudioClip districtButton;
	public AudioClip newspaperContinueButton;
	public AudioClip newspaperPreviousButton;
	public AudioClip newspaperNextButton;
	public AudioClip backToMapButton;
	public AudioClip nextDayButton;
	public AudioClip playAgainButton;
	public AudioClip statisticsButton;
	public AudioClip backToEndButton;
	public AudioClip menuPlayButton;
	public AudioClip menuHelpButton;
	public AudioClip menuCreditsButton;
	public AudioClip gameMenuButton;
	public AudioClip clickRegion;
	public AudioClip playCard;
	public AudioClip cardShuffle;
	public AudioClip approvedStamp;
	
	public AudioClip takePower;
	
	public AudioClip fighting;
	
	public AudioClip newspaperAppear;
	
	public AudioClip redTimer;
	
	public AudioClip introEnglish;
	public AudioClip introDanish;
	
	
	protected AudioSource backgroundSource;
	protected AudioSource fxSource;
	
	/// <summary>
	/// Copied into the sources in Init; a later change to these fields takes effect only at the
	/// next Mute call.
	/// </summary>
	public float backgroundSourceVolume = 1.0f;
	public float fxSourceVolume = 1.0f;
	
	private static Sound instance = null;
	public static Sound get {
		get {
			if (instance == null) {
				instance = Instantiate(Resources.Load("Pakistan/Sound", typeof(Sound))) as Sound;
				// Kept across scene loads, so the music goes on and later gets reuse the same
				// object.
				DontDestroyOnLoad(instance);
				instance.Init();
	    }
			
			return instance;
		}
	}
	
	public void Init() {
		// Guard keeps a repeated Init from adding more sources once both exist.
		if (backgroundSource == null || fxSource == null) {
			backgroundSource = gameObject.AddComponent<AudioSource>();
			backgroundSource.volume = backgroundSourceVolume;
			
			fxSource = gameObject.AddComponent<AudioSource>();
			fxSource.volume = fxSourceVolume;
			
			backgroundSource.loop = true;
			backgroundSource.clip = backgroundMusic;
			// With no music clip assigned, the source is set up but stays silent.
			if (backgroundSource.clip != null) {
				backgroundSource.Play();
			}
		}
	}
	
	
	/// <summary>
	/// Volume goes to zero instead of stopping playback, so the music keeps its place; unmuting
	/// restores the two volume fields.
	/// </summary>
	public void Mute(bool mute) {
		backgroundSource.volume = mute ? 0f : backgroundSourceVolume;
		fxSource.volume = mute ? 0f : fxSourceVolume;
	}
	
	public void PlayAdvisorCard() {
		// A Unity object tests false when null or destroyed, so a missing clip is skipped
		// silently.
		if (advisorCardButton) {
			fxSource.PlayOneShot(advisorCardButton);
		}
	}
	
	public void PlayAdvisorStat() {
		if (advisorStatButton) {
			fxSource.PlayOneShot(advisorStatButton);
		}
	}
	
	public void PlayDistrict() {
		if (districtButton) {
			fxSource.PlayOneShot(districtButton);
		}
	}
	

	
	public void PlayNewspaperContinue() {
		if (newspaperContinueButton) {
			fxSource.PlayOneShot(newspaperContinueButton);
		}
	}
	
	public void PlayNewspaperPrevious() {
		if (newspaperPreviousButton) {
			fxSource.PlayOneShot(newspaperPreviousButton);
		}
	}
	
	public void PlayNewspaperNext() {
		if (newspaperNextButton) {
			fxSource.PlayOneShot(newspaperNextButton);
		}
	}
	
	public void PlayBackToMap() {
		if (backToMapButton) {
			fxSource.PlayOneShot(backToMapButton);
		}
	}
	
	public void PlayNextDay() {
		if (nextDayButton) {
			fxSource.PlayOneShot(nextDayButton);
		}
	}
	
	public void PlayPlayAgain() {
		if (playAgainButton) {
			fxSource.PlayOneShot(playAgainButton);
		}
	}
	
	public void PlayStatistics() {
		if (statisticsButton) {
			fxSource.PlayOneShot(statisticsButton);
		}
	}
	
	public void PlayBackToEnd() {
		if (backToEndButton) {
			fxSource.PlayOneShot(backToEndButton);
		}
	}
	
	public void PlayMenuPlay() {
		if (menuPlayButton) {
			fxSource.PlayOneShot(menuPlayButton);
		}
	}
	
	public void PlayMenuHelp() {
		if (menuHelpButton) {
			fxSource.PlayOneShot(menuHelpButton);
		}
	}
	
	public void PlayCredits() {
		if (menuCreditsButton) {
			fxSource.PlayOneShot(menuCreditsButton);
		}
	}
	
	public void PlayGameMenu() {
		if (gameMenuButton) {
			fxSource.PlayOneShot(gameMenuButton);
		}
	}
	
	public void PlayClickRegion() {
		if (clickRegion) {
			fxSource.PlayOneShot(clickRegion);
		}
	}
	
	public void PlayPlayCard() {
		if (playCard) {
			fxSource.PlayOneShot(playCard);
		}
	}

	public void PlayCardShuffle() {
		if (cardShuffle) {
			fxSource.PlayOneShot(cardShuffle);
		}
	}
	
	public void PlayStamp() {
		if (approvedStamp) {
			fxSource.PlayOneShot(approvedStamp);
		}
	}
	
	public void PlayTakePower() {
		if (takePower) {
			fxSource.PlayOneShot(takePower);
		}
	}
	
	public void PlayFighting() {
		// The loop flag marks fighting as already playing, so repeated calls, say once a frame,
		// don't restart the clip.
		if (fighting && !fxSource.loop) {
			fxSource.loop = true;
			fxSource.clip = fighting;
			fxSource.Play();
		}
	}
	
	public void StopPlayingFighting() {
		fxSource.Stop();
		// Clearing loop lets PlayFighting start the clip again later.
		fxSource.loop = false;
	}
	
	public void PlayNewspaperAppear() {
		if (newspaperAppear) {
			fxSource.PlayOneShot(newspaperAppear);
		}
	}
	
	public void PlayRedTimer() {
		if (redTimer) {
			fxSource.PlayOneShot(redTimer);
		}
	}
	
	public void PlayIntroVoice() {
		// Only English and Danish have an intro clip; any other language plays nothing.
		if (LocalizationController.currentLanguage == "English") {
			if (introEnglish) {
				fxSource.PlayOneShot(introEnglish);
			}
		} else if (LocalizationController.currentLanguage == "Danish") {
			if (introDanish) {
				fxSource.PlayOneShot(introDanish);
			}
		}
	}
}
