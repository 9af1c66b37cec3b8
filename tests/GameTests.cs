// Each job of the game, played from the start with typed actions, then the rules the jobs rest on.
using System.Globalization;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The Engine and the stubs keep their state in static fields, so each test starts from a reset:
/// the constructor clears Time, Application.quitting and game_data.SELECT_STAGE, reloads
/// PlayerPrefs from disk, and loads scene 0, which empties GameObject.scene.
/// </summary>
public class GameTests
{
	readonly StringWriter screen = new StringWriter ();
	readonly Engine game;

	// The game starts with no saved times.
	public GameTests ()
	{
		// With the file gone, PlayerPrefs.Load clears its values and finds nothing to read, so
		// every GetFloat returns its default.
		File.Delete (PlayerPrefs.FILE);
		game = new Engine (screen);
	}

	/// <summary>
	/// Engine.Do swallows a malformed line and only prints "unknown:", so a mistyped action shows
	/// up as a failed assertion later rather than as an exception.
	/// </summary>
	void Do (params string[] lines)
	{
		foreach (string line in lines) {
			game.Do (line);
		}
	}

	// Plays a stage from the title up to the end of its countdown.
	void StartStage (int stage)
	{
		// "click Stage N" picks element N - 1 of the stage button array. "wait 3" runs
		// Math.Round(3 × targetFrameRate) frames, which is 180 at the rate of 60 asserted below.
		Do ("click Start", "click Stage " + stage, "click Play", "wait 3");
	}

	// Flies both boosters full forward until the finish is reached.
	void Fly ()
	{
		// Sliders clamp to their range, and 6 is the top of the -6..6 range asserted below. Within
		// the 2 seconds the ship must cover FINISH_DISTANCE and come within 1 unit of the finish
		// collider.
		Do ("slide L 6", "slide R 6", "wait 2");
	}

	/// <summary>
	/// Searches every scene object, active or not, unlike GameObject.Find. The first match wins, so
	/// for names that appear twice, such as flame_rear, this returns booster_L's child, because
	/// Load builds booster_L first.
	/// </summary>
	static GameObject Object (string name)
	{
		return GameObject.scene.Find (o => o.name == name);
	}

	/// <summary>
	/// Throws when no object has the name, and returns null when the object has no T.
	/// </summary>
	static T Get<T> (string name) where T : Component
	{
		return Object (name).GetComponent<T> ();
	}

	/// <summary>
	/// An object counts as hidden when it, or any ancestor, has activeSelf false.
	/// </summary>
	static bool Shown (string name)
	{
		return Object (name).activeInHierarchy;
	}

	static string Text (string name)
	{
		return Get<Text> (name).text;
	}

	/// <summary>
	/// Child 0 of each stage button is a plain marker, and children 1 to 3 are the medal markers;
	/// for example, "12" means markers 1 and 2 are active and 3 is not.
	/// </summary>
	static string Medals (int stage)
	{
		Transform button = Object ("m_pkButton_Stage" + stage).transform;
		return (button.GetChild (1).gameObject.activeSelf ? "1" : "") + (button.GetChild (2).gameObject.activeSelf ? "2" : "") + (button.GetChild (3).gameObject.activeSelf ? "3" : "");
	}

	/// <summary>
	/// Reads the in-memory values, so a SetFloat counts before any Save, and a missing key gives 0.
	/// </summary>
	static float Best (int stage)
	{
		return PlayerPrefs.GetFloat ("BEST_TIME_STAGE" + stage, 0f);
	}

	[Fact]
	public void TitleStartsAndLoadsStageSelect ()
	{
		// Load(0) in the constructor has already sent Start, so the banner exists before any
		// action.
		Assert.Equal ("loaded, hidden at Top", title.banner_admob.ToString ());
		Assert.Equal (60, Application.targetFrameRate);
		Assert.False (Shown ("m_pkImageLoading"));
		Assert.Equal ("BEST_TIME_STAGE1", game_data.GAME_SAVE_KEY [0]);
		Assert.Equal ("BEST_TIME_STAGE20", game_data.GAME_SAVE_KEY [19]);
		// These are fetched before the click, because the scene change clears GameObject.scene and
		// these references then point at the unloaded title objects.
		Button start = Get<Button> ("m_pkButton_Start");
		GameObject loading = Object ("m_pkImageLoading");
		AudioSource click = Get<AudioSource> ("click_sound");
		Do ("click Start");
		Assert.True (click.isPlaying);
		Assert.False (start.enabled);
		Assert.True (loading.activeSelf);
		Assert.Equal (1, game.scene);
	}

	[Fact]
	public void StageSelectShowsMedalsFromBestTimes ()
	{
		PlayerPrefs.SetFloat ("BEST_TIME_STAGE1", 6f);
		PlayerPrefs.SetFloat ("BEST_TIME_STAGE2", 9.5f);
		// A device whose locale writes 9,5 for nine and a half and 8.000 for eight thousand.
		CultureInfo device = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone ();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		// Only the click runs under the comma locale, so the medals must come out the same
		// whichever culture reads the saved times.
		CultureInfo.CurrentCulture = comma;
		Do ("click Start");
		CultureInfo.CurrentCulture = device;
		Assert.True (title.banner_admob.shown);
		Assert.Equal ("123", Medals (1));
		Assert.Equal ("12", Medals (2));
		Assert.False (Shown ("m_pkImageLoading"));
	}

	[Fact]
	public void MedalsAtTheCutLines ()
	{
		PlayerPrefs.SetFloat ("BEST_TIME_STAGE2", 11f);
		PlayerPrefs.SetFloat ("BEST_TIME_STAGE3", 45f);
		PlayerPrefs.SetFloat ("BEST_TIME_STAGE4", 21.001f);
		Do ("click Start");
		// Stage 3's bronze line is 45.000, so a time equal to it still earns marker 1. Stage 5 has
		// no saved time and earns no marker.
		Assert.Equal (new[] { "12", "1", "", "" }, new[] { Medals (2), Medals (3), Medals (4), Medals (5) });
	}

	[Fact]
	public void ChoosingAStageShowsItsCutLinesAndBestTime ()
	{
		PlayerPrefs.SetFloat ("BEST_TIME_STAGE4", 12.5f);
		// Stage 3 has no saved time, so it shows the placeholder, while choosing stage 4 fills
		// every best-time text.
		Do ("click Start", "click Stage 3");
		Assert.Equal ("Stage 3", Text ("m_pkText_SelectStage"));
		Assert.Equal (new[] { "30.000", "33.500", "45.000" }, new[] { Text ("m_pkText_GoldTime"), Text ("m_pkText_SilverTime"), Text ("m_pkText_BronzeTime") });
		Assert.Equal ("---.---", Text ("m_pkText_BestTime_Left"));
		Do ("click Stage 4");
		foreach (string name in new[] { "", "_Up", "_Down", "_Left", "_Right" }) {
			Assert.Equal ("12.500", Text ("m_pkText_BestTime" + name));
		}
	}

	[Fact]
	public void PlayLoadsTheChosenStage ()
	{
		Do ("click Start", "click Stage 5");
		Button end = Get<Button> ("m_pkButton_End");
		GameObject loading = Object ("m_pkImageLoading");
		Do ("click Play");
		// Stage 5 loads scene 6; the End button and loading image belong to the stage select and
		// were read before the swap.
		Assert.Equal (6, game.scene);
		Assert.False (end.enabled);
		Assert.True (loading.activeSelf);
	}

	[Fact]
	public void PlayWithNoStageChosenLoadsNothing ()
	{
		Do ("click Start");
		Button play = Get<Button> ("m_pkButton_Play");
		Do ("click Play");
		Assert.True (play.enabled);
		StartStage (1);
		Do ("click Pause", "click Exit");
		// The button is fetched again, because Exit reloaded scene 1 and the earlier reference
		// belongs to the old scene.
		play = Get<Button> ("m_pkButton_Play");
		Do ("click Play");
		Assert.True (play.enabled);
		Assert.Equal (1, game.scene);
	}

	[Fact]
	public void EndAndEscapeQuit ()
	{
		Do ("click Start", "click End");
		Assert.True (game.quit);
		Assert.True (title.banner_admob.destroyed);
		foreach (string screen in new[] { "wait 0", "click Start" }) {
			// A fresh Engine is needed for each screen, because quit, once set, is never cleared,
			// and the constructor resets Application.quitting so the new engine does not quit at
			// its first EndFrame. "wait 0" rounds to zero frames, so Escape arrives on the title
			// itself.
			Engine again = new Engine (new StringWriter ());
			again.Do (screen);
			again.Do ("key Escape");
			Assert.True (again.quit);
			Assert.True (title.banner_admob.destroyed);
		}
	}

	[Fact]
	public void StageCountsDownThenTimesThePlay ()
	{
		Do ("click Start", "click Stage 2", "click Play", "slide L 6", "wait 0.5");
		Assert.True (title.banner_admob.shown);
		Assert.Equal ("8.000", Text ("m_pkText_Cut_Line_Gold"));
		Slider slider = Get<Slider> ("m_pkSlider_R");
		Assert.Equal (new[] { -6f, 6f, 0f }, new[] { slider.minValue, slider.maxValue, slider.value });
		Assert.True (Shown ("m_pkImage_Count_3"));
		Do ("wait 1");
		Assert.True (Shown ("m_pkImage_Count_2"));
		Do ("wait 1");
		Assert.True (Shown ("m_pkImage_Count_1"));
		Assert.Equal (0.4f, Camera.main.audio.volume);
		Assert.Equal (0.4f, Get<AudioSource> ("ship").volume);
		Assert.Equal (0f, Object ("ship").transform.position.y);
		Assert.Equal ("0.000", Text ("m_pkText_PlayTime"));
		Do ("wait 1");
		Assert.True (Shown ("m_pkImage_Count_GO"));
		Assert.Equal (1f, Camera.main.audio.volume);
		Assert.Equal (1f, Get<AudioSource> ("ship").volume);
		Do ("wait 1");
		Assert.False (Shown ("m_pkImage_Count_GO"));
		Assert.Equal ("1.500", Text ("m_pkText_PlayTime_Down"));
		Assert.True (Object ("ship").transform.position.y > 0f);
	}

	[Fact]
	public void SlidersPushTheShipAndLightTheFlames ()
	{
		StartStage (1);
		Do ("slide L 6", "slide R 6", "wait 0.5");
		Assert.True (Object ("ship").transform.position.y > 0f);
		// All three asserted flame scales fit |slider| × 7/6: 6 gives 7, 3 gives 3.5, and 1.5
		// gives 1.75.
		Assert.Equal (7f, Object ("flame_rear").transform.localScale.x);
		Assert.True (Get<Renderer> ("flame_rear").enabled);
		Assert.True (Get<AudioSource> ("ship").isPlaying);
		Do ("slide L -6", "slide R -6", "wait 2");
		Assert.True (Object ("ship").transform.position.y < 0f);
		Assert.True (Get<Renderer> ("flame_front").enabled);
	}

	[Fact]
	public void FlameFollowsEachSlidersSign ()
	{
		StartStage (1);
		Transform left = Object ("booster_L").transform, right = Object ("booster_R").transform;
		Do ("slide L 3", "slide R -1.5", "wait 0.1");
		// Child 0 is flame_front and child 1 is flame_rear, in the order Load adds them. A
		// positive slider lights the rear flame, and a negative one lights the front.
		Assert.Equal (new[] { false, true, true, false }, new[] { left.GetChild (0).GetComponent<Renderer> ().enabled, left.GetChild (1).GetComponent<Renderer> ().enabled, right.GetChild (0).GetComponent<Renderer> ().enabled, right.GetChild (1).GetComponent<Renderer> ().enabled });
		Assert.Equal (3.5f, left.GetChild (1).localScale.x, 3);
		Assert.Equal (1.75f, right.GetChild (0).localScale.x, 3);
		Do ("slide L 0", "wait 0.1");
		Assert.False (left.GetChild (0).GetComponent<Renderer> ().enabled || left.GetChild (1).GetComponent<Renderer> ().enabled);
		Do ("slide R 0", "wait 0.1");
		Assert.False (right.GetChild (0).GetComponent<Renderer> ().enabled || right.GetChild (1).GetComponent<Renderer> ().enabled);
		Assert.False (Get<AudioSource> ("ship").isPlaying);
	}

	[Fact]
	public void PauseMenuResumesResetsAndExits ()
	{
		StartStage (1);
		Do ("wait 1", "slide L 1", "click Pause");
		string time = Text ("m_pkText_PlayTime");
		Do ("wait 1", "slide R 1");
		// With timeScale 0, each frame's delta in Engine.Frame is 0, so the waits neither advance
		// time nor run physics steps.
		Assert.Equal (0f, Time.timeScale);
		Assert.Equal (time, Text ("m_pkText_PlayTime"));
		// "slide" writes only to an enabled, active slider, so the 1 above was refused while
		// paused.
		Assert.Equal (0f, Get<Slider> ("m_pkSlider_R").value);
		Assert.True (Shown ("m_pkImage_BlackScreen") && Shown ("m_pkButton_Resume") && Shown ("m_pkButton_Reset") && Shown ("m_pkButton_Exit"));
		Do ("click Resume");
		Assert.False (Shown ("m_pkImage_BlackScreen"));
		Assert.Equal (1f, Camera.main.audio.volume);
		Do ("wait 1", "click Pause", "click Reset", "wait 0.5");
		Assert.Equal (0f, Object ("ship").transform.position.y);
		Assert.Equal (0f, Get<Slider> ("m_pkSlider_L").value);
		Assert.True (Shown ("m_pkImage_Count_3"));
		Do ("click Pause", "click Resume");
		Assert.Equal (0.4f, Camera.main.audio.volume);
		Do ("click Pause", "click Exit");
		Assert.Equal (1, game.scene);
		Assert.Equal (0, game_data.SELECT_STAGE);
	}

	[Fact]
	public void EscapePausesARunningStageAndExitsAPausedOne ()
	{
		StartStage (1);
		Do ("wait 1", "key Escape");
		string time = Text ("m_pkText_PlayTime");
		Do ("wait 1");
		Assert.Equal (time, Text ("m_pkText_PlayTime"));
		Assert.True (Shown ("m_pkButton_Resume"));
		// Engine.Do adds the key to Input.released for a single Frame, and EndFrame clears it
		// afterwards.
		Do ("key Escape");
		Assert.Equal (1, game.scene);
	}

	[Fact]
	public void ClearingSavesTheBestTimeAndLeadsToTheNextStage ()
	{
		StartStage (1);
		Fly ();
		Assert.True (Shown ("m_pkImage_Clear") && Shown ("m_pkImage_Next") && Shown ("m_pkButton_Next_Stage"));
		Assert.False (Shown ("m_pkButton_Resume"));
		string time = Text ("m_pkText_PlayTime");
		// N3 formats with the current culture and three decimals, the same form as the timer text.
		Assert.Equal (time, Best (1).ToString ("N3"));
		Do ("click Next_Stage");
		Assert.Equal (3, game.scene);
		// A new Engine clears the PlayerPrefs values and rereads the file, so the time is still
		// there only if it was saved to disk.
		new Engine (new StringWriter ()).Do ("click Start");
		Assert.Equal (time, Best (1).ToString ("N3"));
		Assert.Equal ("123", Medals (1));
	}

	[Fact]
	public void BestTimeIsReplacedOnlyByALowerOne ()
	{
		// These are seeded in memory after the constructor's Load, so they last until another
		// Engine is made.
		PlayerPrefs.SetFloat ("BEST_TIME_STAGE1", 1f);
		PlayerPrefs.SetFloat ("BEST_TIME_STAGE2", 99f);
		StartStage (1);
		Fly ();
		Assert.Equal (1f, Best (1));
		Do ("click Exit", "click Stage 2", "click Play", "wait 3");
		Fly ();
		Assert.Equal (Text ("m_pkText_PlayTime"), Best (2).ToString ("N3"));
	}

	[Fact]
	public void NextStageAfterTheLastIsTheFirst ()
	{
		StartStage (20);
		// Stage 20 is scene 21, and Next_Stage then wraps to stage 1, which is scene 2.
		Assert.Equal (21, game.scene);
		Fly ();
		Do ("click Next_Stage");
		Assert.Equal (2, game.scene);
		Assert.Equal (1, game_data.SELECT_STAGE);
	}

	[Fact]
	public void CameraFollowsTheShip ()
	{
		StartStage (1);
		Do ("slide L 2", "slide R 2", "wait 1");
		Vector3 ship = Object ("ship").transform.position, camera = Camera.main.transform.position;
		Assert.True (ship.y > 0f);
		Assert.Equal (new[] { ship.x, ship.y, -10f }, new[] { camera.x, camera.y, camera.z });
	}

	[Fact]
	public void MinimizingPausesTheMusicAndARunningStage ()
	{
		foreach (string screen in new[] { "wait 0", "click Start" }) {
			// The same Engine serves both passes: first the title after zero frames, then the
			// stage select.
			Do (screen, "minimize");
			Assert.False (Camera.main.audio.isPlaying);
			Do ("restore");
			Assert.True (Camera.main.audio.isPlaying);
		}
		// The 3.5-second wait outlasts the 3-second countdown, so the slider moves during play.
		Do ("click Stage 1", "click Play", "wait 3.5", "slide L 1", "wait 0.1", "minimize");
		Assert.True (Shown ("m_pkButton_Resume"));
		Assert.False (Get<AudioSource> ("ship").isPlaying || Camera.main.audio.isPlaying);
		Do ("restore");
		Assert.True (Camera.main.audio.isPlaying);
	}

	[Fact]
	public void BannerIsHiddenOnTitleShownElsewhereAndDestroyedOnQuit ()
	{
		// This one BannerView is checked through every scene change, so loading a scene keeps the
		// same static banner.
		BannerView banner = title.banner_admob;
		Assert.False (banner.shown);
		Do ("click Start");
		Assert.True (banner.shown);
		Do ("click Stage 1", "click Play");
		Assert.True (banner.shown);
		Do ("click Pause", "click Exit", "key Escape");
		Assert.True (banner.destroyed);
	}
}
