/*
 * Shows one sprite per hit from an object tagged Personaje, e1 to e4 for hits one to four, and
 * destroys the rock 1.5 seconds after the fourth hit.
 */
using UnityEngine;

public class Roca : MonoBehaviour {

    public int cont;

    public Sprite e1;
    public Sprite e2;
    public Sprite e3;
    public Sprite e4;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (cont == 1)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = e1;
        }
        else if (cont == 2)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = e2;
        }
        else if (cont == 3)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = e3;
        }
        else if (cont == 4)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = e4;
            // This is queued on each frame while cont is 4, and the first call to fire destroys
            // the rock. A fifth hit makes cont 5, which matches no branch, so the sprite stays e4.
            Invoke("Destruir", 1.5f);
        }
	}

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Personaje")
        {
            cont++;
        }
    }

    void Destruir()
    {
        Destroy(this.gameObject);
    }
}
