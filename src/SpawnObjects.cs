/*
 * Places prefabs along a Dreamteck spline. Start checks the setup and schedules Spawn to run after
 * one second and then every two seconds. Each Spawn call instantiates five objects at growing
 * distances, cycling through the object groups.
 */
using UnityEngine;
using Dreamteck.Splines;

public class SpawnObjects : MonoBehaviour {
	public SplineComputer splineComputer;
	public ObjectsArray[] objects;
	public float startDistance;
	public float distance = 0f;
	public float randomDistanceOffset = 0f;

	private float displacement = 0f;
	private int n =0;
	private int _n;
	private int groupIndex=0;
	void Start () {
		displacement = startDistance;

		if(splineComputer != null)
			if(objects.Length >0)
				if(distance >0f){
					n = Mathf.FloorToInt (
					splineComputer.CalculateLength(0d,1.0,1.0)
					- startDistance / distance
					);
					InvokeRepeating("Spawn", 1f, 2f);
				}
	}

	void Spawn(){
		int spawnCount = 5;

		// Spawning stops once displacement reaches the spline length minus startDistance, though
		// the repeating invoke keeps firing.
		if(displacement<( splineComputer.CalculateLength(0d,1.0,1.0) - startDistance ) )
		{
			for(int i=1;i<=spawnCount;i++){
				int j= GetRandom(0,objects[groupIndex].objects.Length,999);
				// With distance 10 and randomDistanceOffset 2, each object lands 8 to 12 units
				// past the previous one.
				displacement+=distance + Random.Range(randomDistanceOffset*-1,randomDistanceOffset);
				GameObject obj = Instantiate(objects[groupIndex].objects[j]);
				obj.SetActive(false);

				if(obj.GetComponent<SplinePositioner>() != null){
					obj.GetComponent<SplinePositioner>().computer = splineComputer;
					obj.GetComponent<SplinePositioner>().SetDistance(displacement, false);
				}
				obj.SetActive(true);
				// groupIndex cycles through the object groups in order and wraps back to 0.
				groupIndex++;
				if(groupIndex>objects.Length-1)
					groupIndex=0;
			}
		}
	}

	/// <summary>
	/// Draws from [_from, _to) and redraws until the value differs from _not; Spawn passes 999,
	/// which can only match in groups with more than 999 prefabs.
	/// </summary>
	int GetRandom(int _from,int _to,int _not){
		int k = Random.Range(_from,_to);
		if(k == _not){
			k = GetRandom(_from,_to,_not);
		}
		return k;
	}
	
	void Update () {
		
	}
}
