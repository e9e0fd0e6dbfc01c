/*
 * Drives the player kart along its spline and steers it sideways from horizontal finger drags. It
 * also handles pause, death, revive and continue. Maximum speed is interpolated between the
 * speedRef bounds from a saved level. While playing, the follower runs at that speed plus any
 * bonus from SetMoreSpeed. Drags build up a screen-width fraction, clamped so the sideways offset
 * stays within ±3.9. LateUpdate reports distance travelled to the road generator and clamps the
 * offset again. Death stops the follower, plays the impact effect, hides the kart, shakes the
 * camera and calls game over.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using Dreamteck.Splines;

public class C1P10_playerControls : MonoBehaviour
{
	public FromTo speedRef;
	public int levelRef;

	private float maxSpeed;
	
	public Transform _transform;
	
	public Transform _camera;
	
	public SplineFollower splineFollower;

	public float startDistance;

	private float firstXPos;

	private float compoundingPercent = 0.0f;

	private float xFingerDistScreenPercent;

	public float previousXPos;
	
	public float currentXPos;

	private float xPos;

	public int playerColor = 0;

	public bool alive = true;
	
	public GameObject deathRingEffect;
	
	public GameObject ImpactEffect;
	
	public C1P10_generatorScript generatorScript;
	
	public SIREN_detectPreTap_V1 tapDetectorScript;
	
	public TrailRenderer trail;
	
	public float acceleration;

	/// <summary>
	/// This is the half-width of the steering range in local x; fingerSpeed converts the
	/// accumulated screen fraction into these units.
	/// </summary>
	private float margin = 3.9f;

	private float fingerSpeed = 15.0f;

	public GameObject goVisual;

	public Animator kartFrameAnimator;

	private bool isRevive = false;

	private double positionOffset;
	
	public GameObject goPause;
	public GameObject goPlay;
	private bool isPause;

	private float distanceOffset;

	private float currentLength;

	private bool myFirstTouch = true;

	public bool playing = false;

	private float _time = 0.7f;
	
	private float maxShake = 0.55f;
	
	public Text fpsText;
	
	public Animator marioKartAnimator;

	private bool isTrailActive = false;

	private float moreSpeed;

	public double startPercent;
	private bool _animator;

	private bool firstTouch;

	public bool touch;

	public Text speedText;

	public void Pause ()
	{
		isPause = true;
		tapDetectorScript.activateSplineFollower(false);
		Debug.Log("isPause = " + isPause);
	}
	public void Play ()
	{
		isPause = false;
		tapDetectorScript.activateSplineFollower(true);
		Debug.Log("isPause = " + isPause);
	}
	public void DispalyPause(bool _enable)
	{
		goPause.SetActive(_enable);
		goPlay.SetActive(!_enable);
	}
	public bool IsPause()
	{
		return isPause;
	}

	void Start()
	{
		SetMaxSpeed();

		if(splineFollower.followSpeed == 0)
		{
			// When starting stationary, startDistance in world units becomes a spline percent by
			// dividing it by the total length. For example, 50 on a 1000-unit spline gives 0.05.
			splineFollower.SetPercent((double)startDistance/splineFollower.computer.CalculateLength(0,1,1), false);	
			startPercent = splineFollower.result.percent;
		}
	}
	public void SetMaxSpeed()
	{
		// The saved level is clamped to 0..levelRef and used as the Lerp fraction. For example, 40
		// to 80 with levelRef 10 and level 5 gives maxSpeed 60.
		int currentLevel = Mathf.Min(Mathf.Max(PlayerPrefs.GetInt("CL"),0), levelRef);
		maxSpeed = Mathf.Lerp(speedRef.from, speedRef.to, (float)currentLevel/levelRef);
	}
		
	public float GetMaxSpeed()
	{
		return maxSpeed;
	}
	bool _fps = true;
	IEnumerator _FPS()
	{
		_fps = false;
		yield return new WaitForSeconds(1);
		fpsText.text = Mathf.FloorToInt(fps).ToString();
		_fps = true;
	}
	float fps;
	float __time;
	float current;
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.D))
		{
			PlayerPrefs.DeleteAll();
			Application.LoadLevel(0);
		}

		if(Input.GetMouseButton(0))
		{
			touch = true;
			// The first press starts the game once, through the tap detector and the start text;
			// later presses skip this.
			if(!firstTouch)
			{
				firstTouch = true;
				tapDetectorScript.TapToPlayOrContinue();
				FindObjectOfType<StartTextController>()._Start();
			}
		}

		if(playing == true)
		{
			// A negative bonus can lower the speed, but the clamp keeps it at 0 or above.
			splineFollower.followSpeed = Mathf.Clamp(maxSpeed + moreSpeed, 0.0f, float.PositiveInfinity);
			if(marioKartAnimator  && splineFollower.followSpeed > 0.0f)
			{
				marioKartAnimator.SetBool("run", true);
				Debug.Log(splineFollower.computer.Evaluate(splineFollower.result.percent).color.r);
			}
		}

			
			if (splineFollower.followSpeed > 0.0f)
			{
				trail.enabled = true;
			}
			else
			{
				trail.enabled = false;
			}

			if(playing == true && _animator == false)
			{
				if(kartFrameAnimator && splineFollower.followSpeed>0.0f)
				{
					_animator = true;
					kartFrameAnimator.enabled = false;
				}
			}
			
		if(alive == true && tapDetectorScript.startTap == false)
		{
			if(isPause == false)
			{
				if(Input.GetMouseButtonDown(0) && playing == true)
				{
					currentXPos = Input.mousePosition.x;
				}
				else if(Input.GetMouseButton(0) && playing == true)
				{

					if(myFirstTouch == true)
					{
						myFirstTouch = false;

						currentXPos = Input.mousePosition.x;
					}
					previousXPos = currentXPos;
					currentXPos = Input.mousePosition.x;
					// Dragging left makes previous minus current positive. For example, moving 54
					// px left on a 1080-px-wide screen adds 0.05.
					xFingerDistScreenPercent = (previousXPos - currentXPos) / Screen.width ;
					
					float compound = compoundingPercent + xFingerDistScreenPercent;
					
					// With margin 3.9 and fingerSpeed 15, the accumulated fraction stays within
					// ±0.26, so xPos stays within ±3.9.
					if(Mathf.Abs(compound) * fingerSpeed <= margin )
					{
						compoundingPercent += xFingerDistScreenPercent;
					}
					else
					{
							if(compound <  0)
							{
								compoundingPercent = (-margin/fingerSpeed);
							}
							else
							{
								compoundingPercent = (margin/fingerSpeed);
							}	
					}

					xPos = compoundingPercent * fingerSpeed;
					
					// x is negated, so a leftward drag (positive xPos) moves the kart toward
					// negative local x.
					_transform.localPosition = new Vector3(0-xPos, _transform.localPosition.y, _transform.localPosition.z);
				}

				else if(Input.GetMouseButtonUp(0))
				{
					previousXPos = currentXPos;
				}
				
				
			}
		}
		
			UpdatePlayerAnimation();
	}

	public void SetMoreSpeed(float _speed)
	{
		moreSpeed += _speed;
	}

	void UpdatePlayerAnimation()
	{
	
		if(previousXPos > currentXPos && _transform.localPosition.x > (margin*-1.0f))
		{
		}
		else if(previousXPos < currentXPos && _transform.localPosition.x < margin)
		{
		}
		else
		{
			// When there is no steering within range, the Blend parameter is halved each frame
			// toward 0.
			float curr = Mathf.Lerp(marioKartAnimator.GetFloat("Blend"), 0.0f, 0.5f);
			marioKartAnimator.SetFloat("Blend", curr);
		}
	}

	private void LateUpdate()
	{
		double _rlength = base.GetComponent<SplineFollower>().computer.CalculateLength(0.0, 1.0, 1.0);
		// Distance travelled is the follower's percent times the full spline length; for example,
		// 0.25 of 2000 is 500.
		double _traveledLenth = _rlength * base.GetComponent<SplineFollower>().followResult.percent;
		FindObjectOfType<RoadGenerator>().SetMaxPosition((float)_traveledLenth, true);
		
		if(_transform)
		{
			// This clamp to ±3.9 runs after Update, so it bounds any other change to x made in the
			// same frame.
			_transform.localPosition = new Vector3(Mathf.Clamp(_transform.localPosition.x, margin*-1.0f, margin), _transform.localPosition.y, _transform.localPosition.z);
		}
	}
	public void Death(GameObject deathObstacke)
	{
		alive = false;
		// Movement stops here. With alive false, steering is skipped in Update and the generator
		// stops spawning waves.
		splineFollower.enabled = false;
		tapDetectorScript.activateSplineFollower(false);
		ImpactEffect.SetActive(true);
		ImpactEffect.GetComponent<ParticleSystem>().Play();
		goVisual.SetActive(false);
		StartCoroutine(CameraDeathShake());
		FindObjectOfType<UI>().GameOver();
		GameManager.Instance.ShowInterstitial();
	}
	public bool IsRevive()
	{
		return isRevive;
	}

	public void Revive()
	{
		alive = true;
		playing = true;
		
		splineFollower.enabled = true;
		
		tapDetectorScript.activateSplineFollower(true);
		
		ImpactEffect.SetActive(false);
		goVisual.SetActive(true);
		trail.enabled = true;
	}

	void FixedUpdate()
	{
		// isTrailActive makes this enable the trail only once, on the first physics step in which
		// the kart moves.
		if(isTrailActive == false  && splineFollower.followSpeed > 0.0f  && trail)
		{
			isTrailActive = true;
			trail.enabled = true;
		}
	}

	public void ContinuePlaying()
	{
		alive = true;
		
		splineFollower.enabled = true;
		
		tapDetectorScript.activateSplineFollower(true);
		
		isRevive = false;
	}
	
	
	
	IEnumerator CameraDeathShake()
	{
		// The start position is saved so the camera returns to it after the ten offsets.
		Vector3 origin = _camera.localPosition;

		for(int i = 0; i < 10; i++)
		{
			yield return new WaitForEndOfFrame();
			
			// Ten random offsets are added, up to 5.5 units per axis, and the camera then goes
			// back to where it stood.
			_camera.localPosition += new Vector3(UnityEngine.Random.Range(-maxShake ,maxShake), UnityEngine.Random.Range(-maxShake ,maxShake), UnityEngine.Random.Range(-maxShake ,maxShake));
		}
		_camera.localPosition = origin;
	}
}
