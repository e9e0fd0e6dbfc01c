/*
 * Spawns waves of obstacles and competitor karts and tracks stage and ambiance. If the tap
 * detector has not started on enable, waves begin after 2 s and repeat every 2 s. Otherwise one
 * obstacle-only wave is spawned and the component disables itself. Each wave uses one to three
 * spawn points with one or two objects per point across three lanes, and each object is told which
 * lane was left free. UpdateStage raises obstacle density and spline speed; UpdateGameAmbiance
 * cycles through three skybox, fog and object-set looks.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class C1P10_generatorScript : MonoBehaviour
{

	public Transform[] _transform;
	
	public GameObject[] colorBallPrefab;
	
	public GameObject colorJumpPrefab;
	
	private C1P10_playerControls playerScript;
	
	public SIREN_detectPreTap_V1 tapDetectorScript;
	
	private float generationInteval = 2.0f;
	
	/// <summary>
	/// Live competitors are capped here. The count rises on spawn and is lowered by
	/// CompetitorDestoyed, never below 0.
	/// </summary>
	private int nbMaxCompetitors = 10;
	private int currentNbCompetitors = 0;
	private int currentNbPneus = 0;
	
	private int currentSpawningSequance = 0;
	
	/// <summary>
	/// Percent chance that a non-competitor spawn point gets two obstacles; it is 25 until stage 3,
	/// then 55.
	/// </summary>
	private int maxObstacleProbability = 25;
	
	private int currentStage = 0;
	
	private int currentAmbiant = 0;
	//Day
	public GameObject[] dayGameObjects;
	//Sunset
	public GameObject[] sunSetGameObjects;
	//Night
	public GameObject[] nightGameObjects;
	public Material[] skyBoxMaterials;

	public Color[] fogColor;

	void OnEnable()
	{
		playerScript = GameObject.Find("Player Kart").GetComponent<C1P10_playerControls>();

		if (tapDetectorScript.startTap ==false)
		{
			StartCoroutine(DelayedStart());
		}
		else
		{
			GenerateObstacles(true);
			this.enabled = false;
		}
	}
	
	void Start()
	{
	}

	IEnumerator DelayedStart()
	{
		yield return new WaitForSeconds(2f);
		StartCoroutine(Generate());
	}
	
	IEnumerator Generate()
	{
		GenerateObstacles();
		yield return new WaitForSeconds(generationInteval);
		StartCoroutine(Generate());
	}

	public void CompetitorDestoyed()
	{
		if(currentNbCompetitors > 0)
		{
			currentNbCompetitors --;
		}
	}

	void GenerateObstacles(bool onlyObstacle = false)
	{// Obstacles
		// Waves are skipped while the player is dead or paused, and the sequence counter only
		// advances for waves that run.
		if(playerScript.alive == true && playerScript.IsPause() == false)
		{
			currentSpawningSequance ++;
			int proba = Random.Range(0,100);
			int splitNb = 3;
			// proba 0–49 gives three spawn points, 50–74 gives two, and 75–99 gives one.
			if(proba < 50)
			{
				splitNb = 3;
			}
			else if(proba < 75)
			{
				splitNb = 2;
			}
			else
			{
				splitNb = 1;
			}
			
			for(int j = 0; j < splitNb; j++)
			{
				//Competitors Obstacles
				int isCompetitor = 0;
				if(onlyObstacle == false)
				{
					// Only the last spawn point of every seventh wave can hold a competitor, and
					// only below the cap. For example, wave 14 with splitNb 2 places it at j = 1.
					if(j == (splitNb - 1))
					{
						if(currentSpawningSequance % 7 == 0)
						{
							if(currentNbCompetitors < nbMaxCompetitors)
							{
								isCompetitor = 1;
							}
						}
					}
				}
				
				int nbObstacle = 1;
				
				if(isCompetitor == 0)
				{
					int randomNumberOfObstacle = Random.Range(0,100);
					if(randomNumberOfObstacle < maxObstacleProbability)
					{
						nbObstacle = 2;
					}
				}
				
				List<int> roadRandomFree = new List<int>();
				for(int road = 0; road < 3; road++)
				{
					roadRandomFree.Add(road);
				}
				
				
				List<GameObject> generatedObjectLink = new List<GameObject>();
				
				for(int i = 0; i < nbObstacle; i++)
				{
					//Position Obstacle
					int whichSide = 0;
					
					if(nbObstacle == 2 && currentStage <= 1 )
					{
						// At stages 0 and 1 a pair always takes lanes 0 and 2 (i*2), which leaves
						// lane 1 free; later stages choose lanes at random.
						whichSide = (i*nbObstacle);
						roadRandomFree.Remove(whichSide);
					}
					else
					{
						int ranIndex = Random.Range(0,roadRandomFree.Count);
						whichSide = roadRandomFree[ranIndex];
						roadRandomFree.RemoveAt(ranIndex);
					}
					
					
					Vector3 spawnPosition = _transform[j].localPosition;
					// whichSide - 1 maps lanes 0, 1, 2 to -1, 0, +1, so lanes sit 3 units apart
					// along the spawn point's right axis, 0.5 below it.
					spawnPosition += ( _transform[j].right * (whichSide -1) ) * 3 ;
					spawnPosition -= _transform[j].up * 0.5f;
					
					
					GameObject genObj = Instantiate(colorBallPrefab[isCompetitor], spawnPosition, _transform[j].localRotation);
					generatedObjectLink.Add(genObj);
					if(isCompetitor == 0)
					{
						currentNbPneus++;
						genObj.name = "Pneu "+ currentNbPneus;
					}
					else
					{
						currentNbCompetitors++;
						// The competitor reuses this generator's spline computer, so it follows
						// the same track.
						genObj.GetComponent<Dreamteck.Splines.SplineFollower>().computer = GetComponent<Dreamteck.Splines.SplineFollower>().computer;
						genObj.name = "Kart "+ currentNbCompetitors;
					}
				}
				
				for(int k = 0; k < generatedObjectLink.Count; k++)
				{
					// roadRandomFree[0] is the lowest lane that no object in this group took; with
					// two obstacles exactly one lane remains.
					generatedObjectLink[k].GetComponent<C1P10_ballHitScript>().SetFreeRoad(roadRandomFree[0]);
					if(isCompetitor == 0)
					{
						generatedObjectLink[k].GetComponent<Obstacle>().spawningSequance = currentSpawningSequance;
						generatedObjectLink[k].GetComponent<Obstacle>().mySpawner = j;
					}
				}
				
				if(isCompetitor == 1)
				{
					break;
				}
			}
		}
	}

	public void UpdateStage()
	{
		currentStage ++;
		// Stages 0–2 run at speed 55, stage 3 at 65, and stage 4 and later at 75.
		if(currentStage > 2)
		{
			maxObstacleProbability = 55;
		}
		if(currentStage <= 2)
		{
			tapDetectorScript.SetSplineFollowerSpedd(55.0f);
		}
		else if(currentStage == 3)
		{
			tapDetectorScript.SetSplineFollowerSpedd(65.0f);
		}
		else if(currentStage > 3)
		{
			tapDetectorScript.SetSplineFollowerSpedd(75.0f);
		}
	}
	
	public int getCurrentStage()
	{
		return currentStage;
	}
	public void UpdateGameAmbiance()
	{
		currentAmbiant ++;
		// currentAmbiant cycles 1, 2, 3, 1 and so on; currentAmbiant-1 indexes the skybox and fog
		// colour, so each array needs three entries.
		if(currentAmbiant > 3)
		{
			currentAmbiant = 1;
		}

		RenderSettings.skybox = skyBoxMaterials[currentAmbiant-1];
		
		if(currentAmbiant == 1)
		{
			RenderSettings.fog = true;
			RenderSettings.fogColor = fogColor[currentAmbiant-1];
			RenderSettings.fogStartDistance =-100;
			RenderSettings.fogEndDistance =2000;
			ActivateDayGameObects(true);
			ActivateSunSetGameObects(false);
			ActivateNightGameObects(false);
		}
		else if(currentAmbiant == 2)
		{
			
			RenderSettings.fog = false;
			ActivateDayGameObects(false);
			ActivateSunSetGameObects(true);
			ActivateNightGameObects(false);
		}
		else if(currentAmbiant == 3)
		{
			
			RenderSettings.fog = true;
			RenderSettings.fogColor = fogColor[currentAmbiant-1];
			RenderSettings.fogStartDistance =-1500;
			RenderSettings.fogEndDistance =1000;
			ActivateDayGameObects(false);
			ActivateSunSetGameObects(false);
			ActivateNightGameObects(true);
		}
	}
	
	public void ActivateDayGameObects(bool _activate)
	{
		for(int i = 0; i < dayGameObjects.Length; i++)
		{
			dayGameObjects[i].SetActive(_activate);
		}
	}
	public void ActivateSunSetGameObects(bool _activate)
	{
		for(int i = 0; i < sunSetGameObjects.Length; i++)
		{
			sunSetGameObjects[i].SetActive(_activate);
		}
	}
	public void ActivateNightGameObects(bool _activate)
	{
		for(int i = 0; i < nightGameObjects.Length; i++)
		{
			nightGameObjects[i].SetActive(_activate);
		}
	}	
}
