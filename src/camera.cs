using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Each frame copies the ship's x and y and keeps its own z.
/// </summary>
public class camera : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // 画面移動
	    transform.position = new Vector3(GameObject.Find("ship").transform.position.x, GameObject.Find("ship").transform.position.y, transform.position.z);
    }
}
