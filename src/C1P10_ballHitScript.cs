/*
 * Manages one spawned obstacle or competitor by measuring its distance to the player sphere. On
 * enable it finds the player, the player sphere, the score effect and the generator by scene name
 * or tag. A competitor within 2 units plays its particles and adds 100 points. After 0.3 s it is
 * destroyed and the generator's competitor count drops. A start trigger within 10 units advances
 * the generator's stage. Go lets other code resolve a hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class C1P10_ballHitScript : MonoBehaviour
{
	private C1P10_playerControls playerScript;

	private Transform playerTransform;

	public Transform obstacleTransform;

	public int ballColor;

	public ParticleSystem parSys;

	private C1P10_plusOneScript plusOneScript;

	public bool isCompetitor;

	public C1P10_generatorScript generatorScript;

	public int freeRoadIndex;

	public bool isStartTrigger;

	private bool isDetectable = true;

	/// <summary>
	/// Set before DestroyCompetitor starts, so later frames still inside 2 units do not add the
	/// score again or start another coroutine.
	/// </summary>
	private bool isCompetitorDestoyed;

	/// <summary>
	/// Re-armed by UpdateStage 10 s after firing, so a trigger that stays near the player cannot
	/// advance the stage twice in a row.
	/// </summary>
	private bool checkNewStage= true;

	private void OnEnable()
	{
		// These lookups need objects with exactly these names or tag in the scene; if one is
		// missing, GetComponent on null throws here.
		playerScript = GameObject.Find("Player Kart").GetComponent<C1P10_playerControls>();
		playerTransform = GameObject.Find ("Player Sphere").GetComponent <Transform> ();
		plusOneScript = GameObject.FindWithTag("Plus One Effect").GetComponent<C1P10_plusOneScript>();
		generatorScript = GameObject.Find("Generator").GetComponent<C1P10_generatorScript>();
	}
	public void SetFreeRoad(int _freeRoadIndex)
	{
		freeRoadIndex = _freeRoadIndex;
	}
		
	public int GetFreeRoad()
	{
		return freeRoadIndex;
	}
	public void Go()
	{
		// Example: distance 1.5 kills the player, 6 removes the object after 2 s, and 12 does
		// nothing.
		float distance = Vector3.Distance(playerTransform.position, transform.position);
		if(distance < 2.0f )
		{
			isDetectable = false;
			transform.position += (playerTransform.forward * 1.5f);
			playerScript.Death(gameObject);
			Destroy(gameObject);
		}
		else if (distance < 10.0f)
		{
			StartCoroutine(AutoDestroy());
		}
	}
	private void LateUpdate()
	{
		if(playerScript.alive == true)
		{
			if(isCompetitor == true)
			{
				// Competitors measure from obstacleTransform rather than from this object's own
				// transform.
				float distance = Vector3.Distance(playerTransform.position, obstacleTransform.position);
				if(distance < 2.0f && isCompetitorDestoyed == false)
				{
					isCompetitorDestoyed = true;
					StartCoroutine(DestroyCompetitor());
				}
			}
			else
			{
				if(isStartTrigger == true && checkNewStage == true)
				{
					float distance = Vector3.Distance(playerTransform.position, obstacleTransform.position);
					if(distance < 10.0f )
					{
						Debug.Log("isStartTrigger ==> UpdateStage");
						checkNewStage = false;
						StartCoroutine(UpdateStage());
					}
				}
			}
		}
	}
	IEnumerator DestroyCompetitor()
	{
		parSys.Play();
		plusOneScript.AddScore(100);
		yield return new WaitForSeconds(0.3f);
		Destroy(gameObject);
		generatorScript.CompetitorDestoyed();
	}
	IEnumerator UpdateStage()
	{
		generatorScript.UpdateStage();
		yield return new WaitForSeconds(10);
		checkNewStage = true;
	}
	IEnumerator AutoDestroy(bool forceDestroy = false)
	{
		yield return new WaitForSeconds(2.0f);
		// The test reduces to forceDestroy or player alive, so if the player died during the 2 s
		// wait the object is kept.
		if(forceDestroy || (forceDestroy == false && playerScript.alive == true))
		{
			Destroy(gameObject);
		}
	}
}
