using UnityEngine;
using UnityEngine.UI;

public class C1P10_flashingTapToPlayEffect : MonoBehaviour
{
	public Text thisText;

	private float pingPongScale;

	void Update()
	{
		// Alpha swings between 0.5 and 0.85: 0.5 + 0.175 + 0.175·sin.
		pingPongScale = .5f + ((0.35f*0.5f) + (Mathf.Sin(3.0f * Time.time) * (0.35f*0.5f)));
		// Color takes 0..1 channel values, so the 0..255 blue is divided by 255.
		thisText.color =  new Color(38f / 255f, 117f / 255f, 159f / 255f, pingPongScale);
	}
}
