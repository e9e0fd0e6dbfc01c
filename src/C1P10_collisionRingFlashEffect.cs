/*
 * Pulses a ring sprite after CollisionFlash: the ring resets to scale 0.09 and takes the ringColor
 * entry at the player's colour index. Update then grows it at 1 unit per second to 0.2, shrinks it
 * back to 0.09, and stops.
 */
using UnityEngine;

public class C1P10_collisionRingFlashEffect : MonoBehaviour
{
	public Transform _transform;

	public C1P10_playerControls playerScript;

	public SpriteRenderer sprRend;

	public Color[] ringColor;
	
	private bool alreadyEnlarged;

	private bool flash;
	
	private Vector3 startSize = new Vector3(0.09f, 0.09f, 1);
	
	private Vector3 endSize = new Vector3(0.2f, 0.2f, 1);
	
	private float scaleSpeed = 1.0f;

	public void CollisionFlash()
	{
		flash = true;
		_transform.localScale = startSize;
		alreadyEnlarged = false;
		sprRend.color = ringColor[playerScript.playerColor];
	}

	private void Update()
	{
		if(flash == true)
		{
			// alreadyEnlarged keeps the shrink going after the peak, because x falls below 0.2
			// again on the very next frame.
			if(_transform.localScale.x < endSize.x & alreadyEnlarged == false)
			{
				_transform.localScale = Vector3.MoveTowards(_transform.localScale, endSize, scaleSpeed * Time.deltaTime);
			}
			else if(_transform.localScale.x >= endSize.x | alreadyEnlarged == true)
			{
				if(_transform.localScale.x > startSize.x)
				{
					alreadyEnlarged= true;
				}
				else
				{
					flash = false;
				}

				_transform.localScale = Vector3.MoveTowards(_transform.localScale, startSize, scaleSpeed * Time.deltaTime);
			}
		}
	}
}
