using UnityEngine;

public class FinalLevelText : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // CL is zero-based, so adding 2 shows the number of the level after the current one.
        GetComponent<TextMesh>().text = "Level " + (PlayerPrefs.GetInt("CL") + 2).ToString();
    }
}
