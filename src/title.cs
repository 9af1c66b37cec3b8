/*
 * Runs the title scene. On start it creates the static AdMob banner that the stage-select and play
 * scenes later show or destroy, loads an ad into it and keeps it hidden here, raises the
 * frame-rate target and hides the loading image. The start button moves to the stage-select scene,
 * and Escape destroys the banner and quits.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class title : MonoBehaviour
{
	public Button m_pkButton_Start;
	public Image m_pkImageLoading;

	/// <summary>
	/// Shared by the other scenes through title.banner_admob, and stays null until Start runs in
	/// this scene.
	/// </summary>
	public static BannerView banner_admob = null;

	/*
	============================================================================
		初期化
	============================================================================
	*/
	void Start()
	{
		banner_admob = new BannerView ("YOUR_ADMOB_BANNER_UNIT_ID", AdSize.Banner, AdPosition.Top);
		AdRequest request = new AdRequest.Builder().Build();
		banner_admob.LoadAd (request);
		// Hidden right after the load request so no banner appears on the title screen; the
		// stage-select and play scenes call Show on it.
		banner_admob.Hide ();

		Application.targetFrameRate =  60;			// デフォルト30FPS

		// ロード画像非表示
		m_pkImageLoading.gameObject.SetActive (false);
	}

	/*
	============================================================================
		ボタン処理
	============================================================================
	*/
	public void ButtonStartOnClick()
	{
		GameObject.Find ("click_sound").audio.Play ();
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
		// Disabling the button keeps repeat clicks from starting another load while the level
		// loads.
		m_pkButton_Start.enabled = false;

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
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (title.banner_admob != null) {
				title.banner_admob.Destroy();
			}
			Application.Quit();
		}
	}
}
