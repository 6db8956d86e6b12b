/*
 * Chooses respawn spots: players go to the spawn point farthest from everyone, and AI units go to
 * a random tagged point, which is collected only in candy mode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class SpawnPointsManager : MonoBehaviour {

    public List<GameObject> spawnPoints = new List<GameObject>();

    public List<GameObject> players = new List<GameObject>();

    public GameObject[] AIspawnPoints;

    public GameObject prefab;
    // Use this for initialization
	void Start () {
        // The random generator is seeded from the clock ticks, truncated to int, so each run
        // differs.
        UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;
        if (settings.selections.gameMode == "candy"){
            AIspawnPoints = GameObject.FindGameObjectsWithTag("AI_spawner1");
        }
	}	

    /// <summary>
    /// Each point is scored by its distance to the nearest player, and the highest score wins. For
    /// example, if point A's nearest player is 3 away and point B's is 7 away, B is chosen. With no
    /// players, every point scores 1000 and the first point wins because of the strict comparison.
    /// `spawnPoints` must not be empty.
    /// </summary>
    public Transform GetSpawnPoint()
    {
        float distance = 0;
        GameObject furthest = spawnPoints[0];

        foreach (GameObject g in spawnPoints)
        {
            float shortest = 1000;
            foreach (GameObject p in players)
            {
                float distance2 = Vector3.Distance(g.transform.position, p.transform.position);
                if (distance2 < shortest)
                {
                    shortest = distance2;
                }
            }

            if (shortest > distance)
            {
                distance = shortest;
                furthest = g;
            }
        }
        return furthest.transform;
    }

    /// <summary>
    /// The integer form of `Range` excludes its upper bound, so every index is valid. An empty
    /// array gives the origin.
    /// </summary>
    public Vector3 GetAIspawnpoint()
    {
        if (AIspawnPoints.Length != 0)
        {
            return AIspawnPoints[UnityEngine.Random.Range(0, AIspawnPoints.Length)].transform.position;
        }

        else return new Vector3(0, 0, 0);
    }

}
