/*
 * Drives the stage-select scene. On start it copies each stage's three cut-line strings and its
 * saved best time into per-stage arrays, and uses them to set which of child objects 1 to 3 of
 * every stage button are active. Clicking a stage button records the 1-based stage in
 * game_data.SELECT_STAGE and fills the detail texts from those arrays. Play then loads that
 * stage's scene, while End or Escape destroys the shared banner and quits.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class stage_select : MonoBehaviour
{
	/// <summary>
	/// Sized to the row count of STAGE_CUT_LINE, but the inspector may assign its own array. Start
	/// and SceneChange loop over this array's length, so it must not exceed the row count used to
	/// size the string arrays below.
	/// </summary>
	public Button[] m_pkButton_Stage = new Button[game_data.STAGE_CUT_LINE.GetLength(0)];
	public Button m_pkButton_End;
	public Button m_pkButton_Play;

	public Text m_pkText_SelectStage;
	public Text m_pkText_GoldTime;
	public Text m_pkText_SilverTime;
	public Text m_pkText_BronzeTime;
	public Text m_pkText_BestTime;
	public Text m_pkText_BestTime_Up;
	public Text m_pkText_BestTime_Down;
	public Text m_pkText_BestTime_Left;
	public Text m_pkText_BestTime_Right;

	public Image m_pkImageLoading;

	/// <summary>
	/// Per-stage caches filled once in Start and indexed by stage number minus one; the click
	/// handlers read only these, not game_data or PlayerPrefs.
	/// </summary>
	string[] m_psCutLineGold   = new string[game_data.STAGE_CUT_LINE.GetLength(0)];
	string[] m_psCutLineSilver = new string[game_data.STAGE_CUT_LINE.GetLength(0)];
	string[] m_psCutLineBronze = new string[game_data.STAGE_CUT_LINE.GetLength(0)];
	string[] m_psBestTime      = new string[game_data.STAGE_CUT_LINE.GetLength(0)];

	/*
	============================================================================
		初期化
	============================================================================
	*/
	void Start()
	{
		// バナー表示
		title.banner_admob.Show ();

		for (int ii = 0; ii < m_pkButton_Stage.Length; ii++) {
			m_psCutLineGold [ii] = game_data.STAGE_CUT_LINE [ii, 0];
			m_psCutLineSilver [ii] = game_data.STAGE_CUT_LINE [ii, 1];
			m_psCutLineBronze [ii] = game_data.STAGE_CUT_LINE [ii, 2];
			// The saved time defaults to 0 when the key is absent and is kept as three-decimal
			// text so the same string can be displayed later. A value of 0 or less marks a stage
			// that has never been cleared.
			m_psBestTime [ii] = PlayerPrefs.GetFloat (game_data.GAME_SAVE_KEY [ii], 0).ToString ("N3");

			// The branches pick how many of child objects 1, 2 and 3 to activate: all three at or
			// under the gold line, two at or under silver, one at or under bronze, and none if
			// over bronze or never cleared. For example, with lines of 30, 40 and 50, a best of
			// 35.500 falls in the second band and activates children 1 and 2.
			if (float.Parse (m_psBestTime [ii]) <= 0f ){
				m_pkButton_Stage [ii].transform.GetChild (1).gameObject.SetActive (false);
				m_pkButton_Stage [ii].transform.GetChild (2).gameObject.SetActive (false);
				m_pkButton_Stage [ii].transform.GetChild (3).gameObject.SetActive (false);
			} else if (0f < float.Parse (m_psBestTime [ii]) && float.Parse (m_psBestTime [ii]) <= float.Parse (m_psCutLineGold [ii], CultureInfo.InvariantCulture)) {
				m_pkButton_Stage [ii].transform.GetChild (1).gameObject.SetActive (true);
				m_pkButton_Stage [ii].transform.GetChild (2).gameObject.SetActive (true);
				m_pkButton_Stage [ii].transform.GetChild (3).gameObject.SetActive (true);
			} else if (float.Parse (m_psCutLineGold [ii], CultureInfo.InvariantCulture) < float.Parse (m_psBestTime [ii]) && float.Parse (m_psBestTime [ii]) <= float.Parse (m_psCutLineSilver [ii], CultureInfo.InvariantCulture)) {
				m_pkButton_Stage [ii].transform.GetChild (1).gameObject.SetActive (true);
				m_pkButton_Stage [ii].transform.GetChild (2).gameObject.SetActive (true);
				m_pkButton_Stage [ii].transform.GetChild (3).gameObject.SetActive (false);
			} else if (float.Parse (m_psCutLineSilver [ii], CultureInfo.InvariantCulture) < float.Parse (m_psBestTime [ii]) && float.Parse (m_psBestTime [ii]) <= float.Parse (m_psCutLineBronze [ii], CultureInfo.InvariantCulture)) {
				m_pkButton_Stage [ii].transform.GetChild (1).gameObject.SetActive (true);
				m_pkButton_Stage [ii].transform.GetChild (2).gameObject.SetActive (false);
				m_pkButton_Stage [ii].transform.GetChild (3).gameObject.SetActive (false);
			} else {
				m_pkButton_Stage [ii].transform.GetChild (1).gameObject.SetActive (false);
				m_pkButton_Stage [ii].transform.GetChild (2).gameObject.SetActive (false);
				m_pkButton_Stage [ii].transform.GetChild (3).gameObject.SetActive (false);
			}
		}

		// ロード画像非表示
		m_pkImageLoading.gameObject.SetActive (false);
	}

	/*
	============================================================================
		ボタン処理
	============================================================================
	*/
	public void ButtonStageOnClick(int stage)
	{
		GameObject.Find ("click_sound").audio.Play ();
		// The stage is 1-based, and the value stored here is what ButtonPlayOnClick and the play
		// scene read to pick their stage.
		game_data.SELECT_STAGE = stage;
		m_pkText_SelectStage.text = "Stage " + stage.ToString ();

		m_pkText_GoldTime.text   = m_psCutLineGold   [stage - 1];
		m_pkText_SilverTime.text = m_psCutLineSilver [stage - 1];
		m_pkText_BronzeTime.text = m_psCutLineBronze [stage - 1];

		// A stage with no saved time shows dashes on the main text and on all four offset copies.
		if (float.Parse (m_psBestTime [stage - 1]) <= 0f) {
			m_pkText_BestTime.text       = "---.---";
			m_pkText_BestTime_Up.text    = "---.---";
			m_pkText_BestTime_Down.text  = "---.---";
			m_pkText_BestTime_Left.text  = "---.---";
			m_pkText_BestTime_Right.text = "---.---";
		} else {
			m_pkText_BestTime.text       = m_psBestTime [stage - 1];
			m_pkText_BestTime_Up.text    = m_psBestTime [stage - 1];
			m_pkText_BestTime_Down.text  = m_psBestTime [stage - 1];
			m_pkText_BestTime_Left.text  = m_psBestTime [stage - 1];
			m_pkText_BestTime_Right.text = m_psBestTime [stage - 1];
		}
	}

	public void ButtonEndOnClick()
	{
		GameObject.Find ("click_sound").audio.Play ();

		// The banner is a static field on title shared across scenes, so it is destroyed here
		// before the application quits.
		if (title.banner_admob != null) {
			title.banner_admob.Destroy();
		}
		Application.Quit ();
	}

	public void ButtonPlayOnClick()
	{
		GameObject.Find ("click_sound").audio.Play ();
		// SELECT_STAGE stays 0 until a stage is picked (the play scene's exit also resets it to
		// 0), so Play does nothing then. Stage 1 maps to STAGE1_SCENE_INDEX_NUM and each following
		// stage to the next build index.
		if (game_data.SELECT_STAGE > 0) {
			SceneChange (game_data.SELECT_STAGE - 1 + game_data.STAGE1_SCENE_INDEX_NUM);
		}
	}

	/*
	============================================================================
		アプリケーションポーズ処理	[アプリ最小化時に停止]
	============================================================================
	*/
	void OnApplicationPause(bool pause)
	{
		// Only the main camera's audio source is paused and resumed; on resume it plays again if
		// it is not already playing.
		if (pause) {
			// ポーズ状態
			if (Camera.main.audio.isPlaying) {
				Camera.main.audio.Pause ();
			}
		} else {
			// 再生状態
			if (!Camera.main.audio.isPlaying) {
				Camera.main.audio.Play ();
			}
		}
	}

	/*
	============================================================================
		シーンチェンジ
	============================================================================
	*/
	private void SceneChange(int SceneIndex)
	{
		// Disabling every button before the load keeps further clicks from starting a second scene
		// change or changing the selected stage while the level loads.
		for (int ii = 0; ii < m_pkButton_Stage.Length; ii++) {
			m_pkButton_Stage [ii].enabled = false;
		}
		m_pkButton_End.enabled = false;
		m_pkButton_Play.enabled = false;

		// ロード画像表示
		m_pkImageLoading.gameObject.SetActive (true);

		Application.LoadLevel (SceneIndex);
	}

	/*
	============================================================================
		更新
	============================================================================
	*/
	void Update()
	{
		// Escape quits straight from this scene, destroying the shared banner first just as the
		// End button does.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (title.banner_admob != null) {
				title.banner_admob.Destroy();
			}
			Application.Quit();
		}
	}
}
