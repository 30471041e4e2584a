using UnityEngine;

public class Cubo : MonoBehaviour {

    public Sprite segundo;

    public GameObject stage1;
    public Sprite stage2;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
    /// <summary>
    /// Touching an "Encaja" object swaps this sprite and stage1's sprite; it repeats on every later
    /// touch with no further change.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Encaja")
        {
		GetComponent<SpriteRenderer>().sprite = segundo;
		
        stage1.GetComponent<SpriteRenderer>().sprite = stage2;

        }
		}
}
