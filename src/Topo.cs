using UnityEngine;

public class Topo : MonoBehaviour {

    public int conta1 = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Moves right at 2 units per second only while conta1 is exactly 1; nothing in this class
        // changes conta1.
        if (conta1 == 1)
        {
            transform.Translate(2 * Time.deltaTime, 0, 0);
        }
	}
}
