/*
 * Each frame, scans objects tagged Obstacle for one close and roughly in line with the kart, asks
 * it for a free road index, and eases the kart's local X toward that lane.
 */
using System;
using Dreamteck.Splines;
using UnityEngine;

public class KartBehavior : MonoBehaviour
    {
        public Transform _transform;
        public GameObject closestObstacle;
        /// <summary>
        /// Lane index; lane 1 maps to local X 0.
        /// </summary>
        int currentRoadIndex = 1;

        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            var obstacles = GameObject.FindGameObjectsWithTag("Obstacle");
            
            foreach (var obstacle in obstacles)
            {
                var pos = obstacle.transform.position;
                // Flattening the obstacle to the kart's height keeps direction and distance
                // horizontal.
                pos.y = _transform.position.y;
                var circleToPlayer = pos - _transform.position;
             
                float distance = circleToPlayer.sqrMagnitude;
                
                Vector3 playerToCircleDirection = circleToPlayer.normalized;
             
                float dot = Vector3.Dot(playerToCircleDirection, _transform.forward);
                
                // Abs of the dot accepts obstacles ahead or behind within about 11 degrees of
                // forward; 120 is a squared distance, so roughly 11 units.
                if ((Math.Abs(dot)>0.98f) && distance < 120)
                {
                    closestObstacle = obstacle;
                    var freeRoad = closestObstacle.GetComponent<C1P10_ballHitScript>().GetFreeRoad();
                    if (currentRoadIndex != freeRoad)
                    {
                        currentRoadIndex = freeRoad;
                        // The scan stops at the first aligned obstacle whose free road differs
                        // from the current lane.
                        break;
                    }
                }
            }
          
            var localPosition = _transform.localPosition;
            // Lanes are 3 units apart: index 0, 1, 2 give X -3, 0, 3.
            var newX = (currentRoadIndex-1) * 3;
            // Halves the remaining gap each frame: from 0 toward 3 it goes 1.5, 2.25, 2.625.
            localPosition.x = Mathf.Lerp(localPosition.x, newX, 0.5f);
            _transform.localPosition = localPosition;

        }
    }
