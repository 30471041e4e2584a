using UnityEngine;

public class Filete : MonoBehaviour {

    public Sprite re2;

    public int count = 0;


    public GameObject pollo;
    public bool cocido;
    public Animator animPollo;

	// Use this for initialization
	void Start () {
        animPollo = pollo.GetComponent<Animator>();
        cocido = false;
	}
	
	// Update is called once per frame
	void Update () {
        // Cooked after 4 ticks of Contar, about 4 s on the fire; checking with == means an extra
        // tick past 4 skips this branch.
        if (count == 4)
        {
            cocido = true;
            gameObject.GetComponent<SpriteRenderer>().sprite = re2;
            CancelInvoke("Contar");
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "pollo" && cocido == true)
        {
            
            // The chicken only eats cooked meat; credits load 2 s later.
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            animPollo.SetBool("comio",true);
            pollo.transform.localScale = new Vector3(0.3002363f, 0.3002363f, 0.3002363f);
            Invoke("Cargar", 2.0f);
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Fuego")
        {
            // Runs on every frame of overlap; only the first starts Contar, once a second, and
            // leaving the fire cancels it and resets the count.
            if (!IsInvoking("Contar"))
            {
                InvokeRepeating("Contar", 1.0f, 1.0f);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Fuego")
        {
            CancelInvoke("Contar");
            count = 0;
        }
    }

    public void Contar()
    {
        count++;
    }

    public void Cargar()
    {
        Application.LoadLevel("credi");
    }
}
