using UnityEngine;
using UnityEngine.UI;
#if !UNITY_EDITOR
using System;
#endif

public class ship_player : MonoBehaviour
{
	private const float BOOSTER_MAX_FL =		-6f;		// 最大出力%
	private const float BOOSTER_MAX_FR =		-6f;		// 最大出力%
	private const float BOOSTER_MAX_RL =			 6f;		// 最大出力%
	private const float BOOSTER_MAX_RR =			 6f;		// 最大出力%
	private const float BOOSTER_FIRE_MAX_SCALE = 7f;		// ブースタ炎最大サイズ

	private const float MAX_GAME_PLAY_TIME =	999.999f;		// 最大プレー時間 [初期値]

	Quaternion		m_pkResetRotation;		// リセット時の回転情報
	Vector3			m_pkResetPosition;		// リセット時の位置情報

	public Slider m_pkSlider_L;
	public Slider m_pkSlider_R;

	public Button m_pkButton_Pause;

	public Image m_pkImage_BlackScreen;
	public Image m_pkImage_Clear;
	public Image m_pkImage_Next;
	public Button m_pkButton_Next_Stage;
	public Button m_pkButton_Resume;
	public Button m_pkButton_Reset;
	public Button m_pkButton_Exit;

	public Image m_pkImage_Count_1;
	public Image m_pkImage_Count_2;
	public Image m_pkImage_Count_3;
	public Image m_pkImage_Count_GO;

	public Text m_pkText_PlayTime;
	public Text m_pkText_PlayTime_Up;
	public Text m_pkText_PlayTime_Down;
	public Text m_pkText_PlayTime_Left;
	public Text m_pkText_PlayTime_Right;

	bool m_bStartCountOn;
	float m_fGameStartTime;
	bool m_bGameClear;

	public Text m_pkText_Cut_Line_Gold;
	public Text m_pkText_Cut_Line_Silver;
	public Text m_pkText_Cut_Line_Bronze;

	public Image m_pkImageLoading;

	private int STAGE_DATA_INDEX_NUM = game_data.SELECT_STAGE - 1;

	/*
	============================================================================
		初期化
	============================================================================
	*/
	void Start()
	{
		// バナー表示
		title.banner_admob.Show ();

		m_pkResetRotation = transform.rotation;

		m_pkResetPosition = transform.position;

		m_pkSlider_L.minValue = BOOSTER_MAX_FL;
		m_pkSlider_L.maxValue = BOOSTER_MAX_RL;

		m_pkSlider_R.minValue = BOOSTER_MAX_FR;
		m_pkSlider_R.maxValue = BOOSTER_MAX_RR;

		m_pkText_Cut_Line_Gold.text   = game_data.STAGE_CUT_LINE[STAGE_DATA_INDEX_NUM,0];
		m_pkText_Cut_Line_Silver.text = game_data.STAGE_CUT_LINE[STAGE_DATA_INDEX_NUM,1];
		m_pkText_Cut_Line_Bronze.text = game_data.STAGE_CUT_LINE[STAGE_DATA_INDEX_NUM,2];

		// ロード画像非表示
		m_pkImageLoading.gameObject.SetActive (false);

		InitGame();
	}

	/*
	============================================================================
		ゲーム初期化処理
	============================================================================
	*/
	private void InitGame()
	{
		transform.rotation = m_pkResetRotation;

		transform.position = m_pkResetPosition;

		rigidbody2D.velocity = Vector2.zero;

		m_pkSlider_L.value = 0f;

		m_pkSlider_R.value = 0f;

		m_pkSlider_L.enabled = true;
		m_pkSlider_R.enabled = true;

		m_pkButton_Pause.enabled = true;

		m_pkImage_BlackScreen.gameObject.SetActive (false);
		m_pkImage_Clear.gameObject.SetActive (false);
		m_pkImage_Next.gameObject.SetActive (false);
		m_pkButton_Next_Stage.gameObject.SetActive (false);
		m_pkButton_Resume.gameObject.SetActive (false);
		m_pkButton_Reset.gameObject.SetActive (false);
		m_pkButton_Exit.gameObject.SetActive (false);

		Camera.main.audio.volume = 0.4f;
		if (!Camera.main.audio.isPlaying) {
			Camera.main.audio.Play ();
		}
		audio.volume = 0.4f;

		m_pkImage_Count_1.gameObject.SetActive (false);
		m_pkImage_Count_2.gameObject.SetActive (false);
		m_pkImage_Count_3.gameObject.SetActive (true);
		m_pkImage_Count_GO.gameObject.SetActive (false);

		m_bStartCountOn = true;

		m_fGameStartTime = Time.time;

		m_bGameClear = false;

		Time.timeScale = 1f;
	}

	/*
	============================================================================
		ボタン処理
	============================================================================
	*/
	public void ButtonPauseOnClick()
	{
		m_pkSlider_L.enabled = false;
		m_pkSlider_R.enabled = false;
		m_pkButton_Pause.enabled = false;
		m_pkImage_BlackScreen.gameObject.SetActive (true);

		if (m_bGameClear) {
			m_pkImage_Clear.gameObject.SetActive (true);
			m_pkImage_Next.gameObject.SetActive (true);
			m_pkButton_Next_Stage.gameObject.SetActive (true);
			m_pkButton_Resume.gameObject.SetActive (false);
		} else {
			m_pkImage_Clear.gameObject.SetActive (false);
			m_pkImage_Next.gameObject.SetActive (false);
			m_pkButton_Next_Stage.gameObject.SetActive (false);
			m_pkButton_Resume.gameObject.SetActive (true);
		}

		m_pkButton_Reset.gameObject.SetActive (true);
		m_pkButton_Exit.gameObject.SetActive (true);

		Camera.main.audio.volume = 0.4f;
		audio.volume = 0.4f;

		GameObject.Find ("click_sound").audio.Play ();

		Time.timeScale = 0f;
	}

	public void ButtonNextStageOnClick()
	{
		GameObject.Find ("click_sound").audio.Play ();

		if (STAGE_DATA_INDEX_NUM + 1 < game_data.STAGE_CUT_LINE.GetLength (0)) {
			game_data.SELECT_STAGE ++;
			SceneChange(game_data.STAGE1_SCENE_INDEX_NUM + STAGE_DATA_INDEX_NUM + 1);
		} else {
			game_data.SELECT_STAGE = 1;
			SceneChange(game_data.STAGE1_SCENE_INDEX_NUM);
		}
	}

	public void ButtonResumeOnClick()
	{
		m_pkSlider_L.enabled = true;
		m_pkSlider_R.enabled = true;
		m_pkButton_Pause.enabled = true;
		m_pkImage_BlackScreen.gameObject.SetActive (false);
		m_pkButton_Resume.gameObject.SetActive (false);
		m_pkButton_Reset.gameObject.SetActive (false);
		m_pkButton_Exit.gameObject.SetActive (false);

		if (Time.time - m_fGameStartTime <= 3.0f) {
			Camera.main.audio.volume = 0.4f;
			audio.volume = 0.4f;
		} else {
			Camera.main.audio.volume = 1f;
			audio.volume = 1f;
		}

		GameObject.Find ("click_sound").audio.Play ();

		Time.timeScale = 1f;
	}

	public void ButtonResetOnClick()
	{
		GameObject.Find ("click_sound").audio.Play ();

		InitGame();
	}

	public void ButtonExitOnClick()
	{
		GameObject.Find ("click_sound").audio.Play ();

		game_data.SELECT_STAGE = 0;
		SceneChange(game_data.STAGE_SELECT_SCENE_INDEX_NUM);
	}

	/*
	============================================================================
		アプリケーションポーズ処理	[アプリ最小化時に停止]
	============================================================================
	*/
	void OnApplicationPause(bool pause)
	{
		if (pause) {
			// ポーズ状態
			if (Time.timeScale > 0f) {
				ButtonPauseOnClick();
			}
			if (Camera.main.audio.isPlaying) {
				Camera.main.audio.Pause ();
			}
			if (audio.isPlaying) {
				audio.Pause ();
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
		m_pkSlider_L.enabled = false;
		m_pkSlider_R.enabled = false;
		m_pkButton_Pause.enabled = false;
		m_pkButton_Next_Stage.enabled = false;
		m_pkButton_Resume.enabled = false;
		m_pkButton_Reset.enabled = false;
		m_pkButton_Exit.enabled = false;

		// ロード画像表示
		m_pkImageLoading.gameObject.SetActive (true);

		Application.LoadLevel (SceneIndex);
	}

	/*
	============================================================================
		貫通時処理
	============================================================================
	*/
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag.Equals ("Finish")) {
			m_bGameClear = true;

			// ポーズ処理
			ButtonPauseOnClick();

			GameSave ();
		}
	}

	/*
	============================================================================
		ゲームセーブ
	============================================================================
	*/
	void GameSave()
	{
		PlayerPrefs.SetFloat (game_data.GAME_VERSION_KEY, game_data.GAME_VERSION);
		float fPlayTime = float.Parse (m_pkText_PlayTime.text);

		if (PlayerPrefs.GetFloat (game_data.GAME_SAVE_KEY [STAGE_DATA_INDEX_NUM], 0f) <= 0f || fPlayTime < PlayerPrefs.GetFloat (game_data.GAME_SAVE_KEY [STAGE_DATA_INDEX_NUM], 0f)) {
			PlayerPrefs.SetFloat (game_data.GAME_SAVE_KEY [STAGE_DATA_INDEX_NUM], fPlayTime);
		}

		PlayerPrefs.Save ();
	}

	/*
	============================================================================
		更新
	============================================================================
	*/
	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (Time.timeScale > 0f) {
				ButtonPauseOnClick ();
			} else {
				ButtonExitOnClick();
			}
		}

		float fStartCount = Time.time - m_fGameStartTime;

		if (m_bStartCountOn) {
			if (fStartCount <= 1f) {
				m_pkImage_Count_1.gameObject.SetActive (false);
				m_pkImage_Count_2.gameObject.SetActive (false);
				m_pkImage_Count_3.gameObject.SetActive (true);
				m_pkImage_Count_GO.gameObject.SetActive (false);
			} else 	if (1f < fStartCount && fStartCount <= 2f) {
				m_pkImage_Count_1.gameObject.SetActive (false);
				m_pkImage_Count_2.gameObject.SetActive (true);
				m_pkImage_Count_3.gameObject.SetActive (false);
				m_pkImage_Count_GO.gameObject.SetActive (false);
			} else 	if (2f < fStartCount && fStartCount <= 3f) {
				m_pkImage_Count_1.gameObject.SetActive (true);
				m_pkImage_Count_2.gameObject.SetActive (false);
				m_pkImage_Count_3.gameObject.SetActive (false);
				m_pkImage_Count_GO.gameObject.SetActive (false);
			} else 	if (3f < fStartCount && fStartCount <= 4f) {
				m_pkImage_Count_1.gameObject.SetActive (false);
				m_pkImage_Count_2.gameObject.SetActive (false);
				m_pkImage_Count_3.gameObject.SetActive (false);
				m_pkImage_Count_GO.gameObject.SetActive (true);
				if (Time.timeScale > 0) {
					Camera.main.audio.volume = 1f;
					audio.volume = 1f;
				}
			} else {
				m_pkImage_Count_1.gameObject.SetActive (false);
				m_pkImage_Count_2.gameObject.SetActive (false);
				m_pkImage_Count_3.gameObject.SetActive (false);
				m_pkImage_Count_GO.gameObject.SetActive (false);
				m_bStartCountOn = false;
			}
		}

		if (m_pkSlider_L.value == 0f && m_pkSlider_R.value == 0f) {
			transform.GetChild(0).GetChild(0).GetComponent<Renderer> ().enabled = false;
			transform.GetChild(0).GetChild(1).GetComponent<Renderer> ().enabled = false;
			transform.GetChild(1).GetChild(0).GetComponent<Renderer> ().enabled = false;
			transform.GetChild(1).GetChild(1).GetComponent<Renderer> ().enabled = false;

			if (audio.isPlaying) {
				audio.Stop ();
			}
		} else {
			if (m_pkSlider_L.value < 0f) {
				float fScale = 0.07f * ((m_pkSlider_L.value / BOOSTER_MAX_FL) * 100);
				transform.GetChild(0).GetChild(0).localScale = new Vector3 ( fScale, fScale, transform.GetChild(0).GetChild(0).localScale.z);
				transform.GetChild(0).GetChild(0).GetComponent<Renderer> ().enabled = true;
				transform.GetChild(0).GetChild(1).GetComponent<Renderer> ().enabled = false;
				
			} else if (m_pkSlider_L.value > 0f) {
				float fScale = 0.07f * ((m_pkSlider_L.value / BOOSTER_MAX_RL) * 100);
				transform.GetChild(0).GetChild(1).localScale = new Vector3 ( fScale, fScale, transform.GetChild(0).GetChild(1).localScale.z);
				transform.GetChild(0).GetChild(0).GetComponent<Renderer> ().enabled = false;
				transform.GetChild(0).GetChild(1).GetComponent<Renderer> ().enabled = true;
				
			} else if (m_pkSlider_L.value == 0f) {
				transform.GetChild(0).GetChild(0).GetComponent<Renderer> ().enabled = false;
				transform.GetChild(0).GetChild(1).GetComponent<Renderer> ().enabled = false;
			}
			
			
			if (m_pkSlider_R.value < 0f) {
				float fScale = 0.07f * ((m_pkSlider_R.value / BOOSTER_MAX_FR) * 100);
				transform.GetChild(1).GetChild(0).localScale = new Vector3 ( fScale, fScale, transform.GetChild(1).GetChild(0).localScale.z);
				transform.GetChild(1).GetChild(0).GetComponent<Renderer> ().enabled = true;
				transform.GetChild(1).GetChild(1).GetComponent<Renderer> ().enabled = false;
				
			} else if (m_pkSlider_R.value > 0f) {
				float fScale = 0.07f * ((m_pkSlider_R.value / BOOSTER_MAX_RR) * 100);
				transform.GetChild(1).GetChild(1).localScale = new Vector3 ( fScale, fScale, transform.GetChild(1).GetChild(1).localScale.z);
				transform.GetChild(1).GetChild(0).GetComponent<Renderer> ().enabled = false;
				transform.GetChild(1).GetChild(1).GetComponent<Renderer> ().enabled = true;
				
			} else if (m_pkSlider_R.value == 0f) {
				transform.GetChild(1).GetChild(0).GetComponent<Renderer> ().enabled = false;
				transform.GetChild(1).GetChild(1).GetComponent<Renderer> ().enabled = false;
			}

			if (!audio.isPlaying) {
				audio.Play ();
			}
		}

		float fPlayTime = Time.time - m_fGameStartTime - 3.0f;

		if (fPlayTime <= 0f) {
			fPlayTime = 0f;
			m_pkText_PlayTime.text = fPlayTime.ToString ("N3");
			m_pkText_PlayTime_Up.text = m_pkText_PlayTime.text;
			m_pkText_PlayTime_Down.text = m_pkText_PlayTime.text;
			m_pkText_PlayTime_Left.text = m_pkText_PlayTime.text;
			m_pkText_PlayTime_Right.text = m_pkText_PlayTime.text;
		} else {
			if (fPlayTime > MAX_GAME_PLAY_TIME) {
				fPlayTime = MAX_GAME_PLAY_TIME;
			}

			m_pkText_PlayTime.text = ((int)(fPlayTime * 1000f) / 1000f).ToString ("N3");
			m_pkText_PlayTime_Up.text = m_pkText_PlayTime.text;
			m_pkText_PlayTime_Down.text = m_pkText_PlayTime.text;
			m_pkText_PlayTime_Left.text = m_pkText_PlayTime.text;
			m_pkText_PlayTime_Right.text = m_pkText_PlayTime.text;
		}
	}

	/*
	============================================================================
		物理演算後
	============================================================================
	*/
	void FixedUpdate()
	{
		if (Time.time - m_fGameStartTime > 3.0f) {
			rigidbody2D.AddForceAtPosition (rigidbody2D.transform.up * m_pkSlider_L.value, transform.GetChild (0).transform.position);
			rigidbody2D.AddForceAtPosition (rigidbody2D.transform.up * m_pkSlider_R.value, transform.GetChild (1).transform.position);
		} else {
			transform.rotation = m_pkResetRotation;
			transform.position = m_pkResetPosition;
			rigidbody2D.velocity = Vector2.zero;
		}
	}
}
