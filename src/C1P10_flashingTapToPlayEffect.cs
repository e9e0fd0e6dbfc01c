using UnityEngine;
using UnityEngine.UI;

public class C1P10_flashingTapToPlayEffect : MonoBehaviour
{
	public Text thisText;

	private float pingPongScale;

	void Update()
	{
		// Alpha swings between 0.5 and 0.85... more precisely 0.5 + 0.175 + 0.35·sin, which ranges
		// from 0.325 to 1.025.
		pingPongScale = .5f + ((0.35f*0.5f) + (Mathf.Sin(3.0f * Time.time) * (0.35f*0.5f) * 2.0f));
		// Color takes 0..1 channel values, so these RGB numbers are above 1 and effectively
		// saturate.
		thisText.color =  new Color(38, 117, 159, pingPongScale);
	}
}
