/*
 * Scrolls four rock objects upward and wraps each one back down once it passes a height. rocas and
 * rocas2 rise at 3 units per second from y -29 to 19, which takes 16 seconds, and rocas3 and
 * rocas4 rise at 1 unit per second from -47 to 26.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

    public GameObject rocas;

    public GameObject rocas2;

    public GameObject rocas3;

    public GameObject rocas4;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        rocas.transform.Translate(0, 3 * Time.deltaTime, 0);
        rocas2.transform.Translate(0, 3 * Time.deltaTime, 0);
        rocas3.transform.Translate(0, 1 * Time.deltaTime, 0);
        rocas4.transform.Translate(0, 1 * Time.deltaTime, 0);


         // The else-if chain resets at most one rock per frame; any other rock over its limit
         // waits for a later frame.
         if (rocas.transform.position.y >= 19)
        {
            rocas.transform.position = new Vector3(-30.9f, -29.0f, -0.19f);
        }
        
        
        else if (rocas2.transform.position.y >= 19)
        {
            rocas2.transform.position = new Vector3(-30.9f, -29.0f, -0.19f);
        }
        else if (rocas3.transform.position.y >=26)
        {
            rocas3.transform.position = new Vector3(-30.9f, -47.0f, -0.19f);
            print("sha shegue");
        }
        else if (rocas4.transform.position.y >= 26)
        {
            rocas4.transform.position = new Vector3(-30.9f, -47.0f, -0.19f);
            print("sha shegue");
        }
        
    }
}
