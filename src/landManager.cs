/*
 * Builds a flat grid of land tiles at start and scatters coins on it. Items can be dropped again
 * later through a delayed coroutine, and each one lands only where a downward ray hits ground.
 */
using UnityEngine;
using System.Collections;

public class landManager : MonoBehaviour {

    public GameObject land;
    public GameObject borderLand;
    public GameObject coin;
    public int landWidth = 10;
    public int landHeight = 10;
    public int coins = 10;
	// Use this for initialization
	void Start () {
        // Tiles sit at integer x,z positions from 0 to width-1 and from 0 to height-1.
        for(int i = 0; i < landWidth; i++){
            for (int j = 0; j < landHeight; j++)
            {
                Instantiate(land, new Vector3(i, 0, j), Quaternion.identity);
            }
        }
        GenerateItem(coins, coin);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// This must be started with `StartCoroutine`. By default it waits 60 seconds.
    /// </summary>
    public IEnumerator GenerateItemDelayed(int howMany, GameObject item, float seconds = 60)
    {
        yield return new WaitForSeconds(seconds);
        GenerateItem(howMany, item);
    } 

    void GenerateItem(int howMany, GameObject item)
    {
        for(int i = 0; i < howMany; i++)
        {
            // The integer form of `Range` excludes its upper bound, so a width of 10 gives x from
            // 1 to 8, which keeps items off the edge tiles.
            int x_loc = Random.Range(1, landWidth - 1);
            int y_loc = Random.Range(1, landHeight - 1);
            Ray r = new Ray(new Vector3(x_loc, 10, y_loc), Vector3.down);
            RaycastHit hit;
            // A ray from height 10 that misses, or that first hits something not tagged Ground,
            // skips that item, so fewer than `howMany` items may appear.
            if (Physics.Raycast(r, out hit, 1000))
            {
                if (hit.collider.gameObject.tag == "Ground")
                {
                    GameObject g = (GameObject)Instantiate(item, new Vector3(x_loc, hit.collider.transform.position.y,
                        y_loc), Quaternion.identity);
                    g.transform.eulerAngles = new Vector3(0, 0, 270);
                }
            }
            
        }
    }
}
