/*
 * Holds game-wide settings as public static fields: a version number, scene index numbers, a
 * per-stage table of three time strings each, and a matching array of save keys. The key array is
 * sized from the table's row count when the class is first used. Its entries stay null until a
 * game_data component's Start runs, so code reading the keys must run after that. Adding or
 * removing a table row changes the number of keys automatically.
 */
using UnityEngine;

/// <summary>
/// Is a MonoBehaviour only so that Unity calls Start; every field is static, so all instances share
/// the same values.
/// </summary>
public class game_data : MonoBehaviour {
    // ゲームのバージョン
    public static float GAME_VERSION = 1.0f;

    // シーン
    public static int SELECT_STAGE = 0;          //ステージ選択
    /// <summary>
    /// These fields are static but not readonly, so any script can change them at runtime and every
    /// reader sees the new value.
    /// </summary>
    public static int STAGE_SELECT_SCENE_INDEX_NUM = 1;  // ステージ選択ステージの index 番号
    public static int STAGE1_SCENE_INDEX_NUM = 2;        // ステージ 1 の index 番号
 
    /*--------------------------------------------------------
     　　　　保存するデータのキーを取っておく
      　　　　　　ベストタイムはステージごとにつける
     ---------------------------------------------------------*/
    public static string[,] STAGE_CUT_LINE = new string[,] { { "6.000", "9.500", "17.500"},
                                                             { "8.000","11.000","22.200" },
                                                             {"30.000","33.500","45.000"},


                                                             /*地球*/
                                                             {"10.000","12.000","21.000"},
                                                             {"15.000","19.500","30.000"},
                                                             {"17.000","23.000","34.500"},
                                                            /*火星*/
                                                            {"12.000","15.000", "25.000" },
                                                            {"19.000", "23.000", "35.000" },
                                                            {"40.000","46.000","60.000"},

                                                            /*木星*/
                                                            {"51.000","56.500","72.000" },
                                                            {"15.000", "19.500", "32.500" },
                                                            {"22.500","27.000","39.500"},

                                                            /*土星*/
                                                            {"48.000", "53.000", "67.500" },
                                                            {"25.000", "31.000", "46.000" },
                                                            {"40.000", "45.000", "59.000" },
                                                            
                                                            /*天王星*/
                                                            {"55.000", "62.000", "80.000" },
                                                            {"25.000", "31.000", "47.000" },
                                                            {"32.000", "38.000", "51.000" },

                                                            /*海王星*/

                                                            {  "58.000", "67.000", "83.000" },
                                                            { "72.000", "79.000", "99.000" },


                                                         };

    // ゲームバージョンのキー
    public static string GAME_VERSION_KEY = "1.0";

    // 各ステージのベストタイムのキー
    public static string[] GAME_SAVE_KEY = new string[STAGE_CUT_LINE.GetLength(0)];

    // Use this for initialization
    void Start () {
        // ゲーム開始時に配列を初期化しておく
        for (int i = 0; i < STAGE_CUT_LINE.GetLength(0); i++)
        {
            // Key numbers are one-based: row 0 gives "BEST_TIME_STAGE1", and with the twenty rows
            // in STAGE_CUT_LINE the last key is "BEST_TIME_STAGE20". Running Start again rewrites
            // the same strings.
            GAME_SAVE_KEY[i] = "BEST_TIME_STAGE" + (i + 1).ToString();
        }
    }

    // Update is called once per frame
    void Update () {
	}
}
