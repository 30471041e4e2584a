using UnityEngine;

public class Creditos : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Scrolls the credits up 1 unit per second; R restarts at Escena1.
        transform.Translate(0, 1 * Time.deltaTime, 0);
	    if(Input.GetKey (KeyCode.R ))
        {
            Application.LoadLevel("Escena1");
        }
	}
}
