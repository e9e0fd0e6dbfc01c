/*
 * Each frame grows the ring toward scale 2 and fades its white sprite from alpha 1 to 0 at 2 per
 * second, so the fade ends after 0.5 s.
 */
using UnityEngine;

public class C1P10_deathRingEffect : MonoBehaviour
{
	public Transform _transform;

	public SpriteRenderer sprRend;

	private float colorScale = 1.0f;

	private float effectSpeed = 2.0f;
	void Update()
	{
		_transform.localScale = Vector3.MoveTowards(_transform.localScale, Vector3.one * 2.0f, effectSpeed*Time.deltaTime);	
		colorScale = Mathf.MoveTowards(colorScale, 0.0f, effectSpeed*Time.deltaTime);
		sprRend.color = new Color(1.0f, 1.0f, 1.0f, colorScale);
	}
}
