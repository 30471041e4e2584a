/*
 * A simpler player controller with arrow movement, a jump and the same Space carry cycle for Koso,
 * without animations or screen changes. Start does not fetch rb, so it must be assigned before the
 * first jump.
 */
using UnityEngine;

public class Personaje : MonoBehaviour {

    public float velocidad;

    public Rigidbody rb;

    private bool salto = true;

    private bool coso = false;

    public GameObject Koso;

    public int contador = 1;

    private bool SoyTuHijo = false;

    private bool tieneKoso = false;

    public GameObject topo1;
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKey(KeyCode.RightArrow))
        {
            transform.Translate(velocidad * Time.deltaTime, 0, 0);
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            transform.Translate(-velocidad * Time.deltaTime, 0, 0);
        }
        // salto comes back only on a collision with a collider tagged lowercase piso, so only one
        // jump is possible per landing.
        if (salto && Input.GetKeyDown(KeyCode.UpArrow))
        {
            rb.AddForce(0,7,0,ForceMode.Impulse);
            salto = false;
        }

        if (coso && contador == 1 && Input.GetKey(KeyCode.Space))
        {
            Koso.transform.parent = transform;
            Koso.transform.localPosition = new Vector3(0, 0, -1);
            print("got it");
            tieneKoso = true;
        }
        if (tieneKoso && Input.GetKeyUp(KeyCode.Space))
        {
            contador = 2;
            coso = false;
            SoyTuHijo = true;
        }
        if (contador == 2 && SoyTuHijo && Input.GetKey(KeyCode.Space))
        {
            tieneKoso = false;
            SoyTuHijo = false;
            print("not got it");
            Koso.transform.parent = null;
        }
        // Runs on the release after a drop and returns contador to 1. The release that ends a
        // pickup has just set SoyTuHijo, so it skips this line.
        if (contador == 2 && SoyTuHijo != true && Input.GetKeyUp(KeyCode.Space))
        {
            contador = 1;
        }

    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "piso")
        {
            salto = true;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "coso")
        {
            coso = true;
        }
    }
}
