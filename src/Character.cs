/*
 * Controls the player sprite from a title screen through a set of fixed screens, and also moves a
 * mole found by tag. Any key turns gravity on, and landing on a Piso or Caja collider unlocks
 * arrow movement. Jumping waits for the Pared2 trigger. Triggers tagged Pared teleport the player
 * and the camera between screens, and Pared1 returns everything to the title state. Space picks up
 * and drops the Koso object through a chain of flags.
 */
using UnityEngine;

public class Character : MonoBehaviour
{

    public GameObject camra;

    public int vel = 0;

    public bool pantallaInicio;

    public bool firstBool;

    public int vel2 = 0;
    public bool firstLevelOut = false;

    public int conTopo = 0;

    public float velocidad;

    public Rigidbody rb;

    private bool salto = true;

    private bool coso = false;

    public GameObject Koso;

    public int contador = 1;

    private bool SoyTuHijo = false;

    private bool tieneKoso = false;

    private Vector3 posInicial;

    public Animator myAnimator;

    public GameObject topo1;

    public Animator topoAnimator;

    public bool caminaTopo;

    private int velTopo;

    private int velTopo2;

    public bool caminaYseVa;

	// Use this for initialization
	void Start ()
    {
        pantallaInicio = true;
        firstLevelOut = false;
        firstBool = true;
        // Spawn point that Pared1 restores; it is read once here.
        posInicial = transform.position;
        rb = GetComponent<Rigidbody>();
        myAnimator = gameObject.GetComponent<Animator>();
        // An object tagged topo must exist at start: FindGameObjectWithTag returns null otherwise,
        // and the next line would throw.
        topo1 = GameObject.FindGameObjectWithTag("topo");
        topoAnimator = topo1.GetComponent<Animator>();
        caminaTopo = false;
        velTopo = 2;
        velTopo2 = 2;
	}

    /// <summary>
    /// Ends the first mole walk and starts its exit path one second later through UltimoTopo.
    /// Update queues this call on every frame while caminaTopo is true, so the first call stops the
    /// walk and the later ones repeat the same settings.
    /// </summary>
    public void CancelVel()
    {
        caminaTopo = false;
        Invoke("UltimoTopo", 1.0f);
    }

    void UltimoTopo()
    {
        caminaYseVa = true;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // firstBool lets the fall start only once per title screen; miFuncion sets it again one
        // second after a Pared1 reset.
        if (Input.anyKey && firstBool)
        {
            PrimeraCaida();
            firstBool = false;
        }
        
        if (pantallaInicio == false)
        {
            
            if (Input.GetKey(KeyCode.RightArrow))
            {
                transform.Translate(velocidad * Time.deltaTime, 0, 0);
                myAnimator.SetBool("caminar", true);
                gameObject.GetComponent<SpriteRenderer>().flipX = false;
            }
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                transform.Translate(-velocidad * Time.deltaTime, 0, 0);
                // The left arrow moves by the current velocidad and then sets it to 4, which both
                // arrows use from the next frame; this is also what restores movement after Pared8
                // zeroes it.
                velocidad = 4;
                myAnimator.SetBool("caminar", true);
                gameObject.GetComponent<SpriteRenderer>().flipX = true;
            }

            if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                myAnimator.SetBool("caminar", false);
            }
            if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                myAnimator.SetBool("caminar", false);
            }
        }

        // Jumping works only after Pared2 sets firstLevelOut, and salto allows one impulse per
        // landing.
        if (firstLevelOut && salto)
        {
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                rb.AddForce(0, 7, 0, ForceMode.Impulse);
                myAnimator.SetBool("saltar", true);
                salto = false;
            }
        }

        if (caminaTopo == true)
        {
            topo1.transform.Translate(velTopo * Time.deltaTime, 0, 0);
            Invoke("CancelVel", 1.0f);
        }

        if (caminaYseVa == true)
        {
            topo1.transform.Translate(velTopo * Time.deltaTime, velTopo2 * Time.deltaTime, 0);
            // At y >= -0.85 while rising, the vertical speed flips sign once and the horizontal
            // speed goes to 4, so the mole rises to it, turns back down and speeds off to the side.
            if (topo1.transform.position.y >= -0.85 && velTopo2 > 0)
            {
                velTopo2 = -velTopo2;
                velTopo = 4;
            }

        }
        
        // Carry cycle: holding Space while coso is set parents Koso to the player at local
        // (0,0,-1), releasing sets contador to 2, pressing again unparents it, and releasing again
        // returns contador to 1.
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
        // The release that ends a pickup has just set SoyTuHijo, so only the release after a drop
        // reaches this line.
        if (contador == 2 && SoyTuHijo != true && Input.GetKeyUp(KeyCode.Space))
        {
            contador = 1;
        }

    }

    public void OnTriggerEnter(Collider other)
    {
        // Pared1 restores the title state: spawn point, start camera, gravity off and a small
        // falling sprite; key input only starts a new fall after miFuncion runs.
        if (other.gameObject.tag == "Pared1")
        {
            transform.position = posInicial;
            camra.transform.position = new Vector3(-31.1f, 1.0f, -10.0f);
            pantallaInicio = true;
            Invoke("miFuncion", 1.0f);
            GetComponent<Rigidbody>().useGravity = false;
            myAnimator.SetBool("cayendo", true);
            transform.localScale = new Vector3(0.1812714f, 0.1812714f, 0.1812714f);
            gameObject.GetComponent<SpriteRenderer>().flipX = false;

        }
        

        else if (other.gameObject.tag == "Pared2")
        {
            transform.position = new Vector3(32.3f, -0.7855248f, -1.372343f);
            camra.transform.position = new Vector3(39.0f, 1.0f, -10.0f);
            firstLevelOut = true;
            topoAnimator.SetBool("Llego", true);
            caminaTopo = true;
        }

        else if (other.gameObject.tag == "Pared3")
        {
            transform.position = new Vector3(8.33f, -0.7855248f, -1.372343f);
            camra.transform.position = new Vector3(0.0f, 1.0f, -10.0f);
        }
        else if (other.gameObject.tag == "Pared4")
        {
            transform.position = new Vector3(69.4f, -0.7855248f, -1.372343f);
            camra.transform.position = new Vector3(75.6f, 1.0f, -10.0f);
        }
        else if (other.gameObject.tag == "Pared5")
        {
            transform.position = new Vector3(45.3f, -0.7855248f, -1.372343f);
            camra.transform.position = new Vector3(39.0f, 1.0f, -10.0f);
        }
        else if (other.gameObject.tag == "Pared6")
        {
            transform.position = new Vector3(107.2f, -0.7855248f, -1.372343f);
            camra.transform.position = new Vector3(114.2f, 1.0f, -10.0f);
        }
        else if (other.gameObject.tag == "Pared7")
        {
            transform.position = new Vector3(82.4f, -0.7855248f, -1.372343f);
            camra.transform.position = new Vector3(75.6f, 1.0f, -10.0f);
        }
        else if (other.gameObject.tag == "Pared8")
        {
            // Pared8 does not teleport; it only zeroes velocidad.
            velocidad = 0;
        }
        else if (other.gameObject.tag == "Pared9")
        {
            transform.position = new Vector3(-6.0f, 7.7f, -1.15f);
            camra.transform.position = new Vector3(0f, 1.0f, -10.0f);
        }

    }


    void OnCollisionEnter(Collision collision)
    {
        // Landing ends the title state, re-arms jumping and restores the full scale that Pared1
        // shrinks to 0.1812714.
        if (collision.gameObject.tag == "Piso" || collision.gameObject.tag == "Caja")
        {
            pantallaInicio = false;
            salto = true;
            myAnimator.SetBool("saltar", false);
            myAnimator.SetBool("cayendo", false);
            transform.localScale = new Vector3(0.4627f, 0.4627f, 0.4627f);
        }
        
    }

    /// <summary>
    /// coso is set on every physics step inside the trigger and is not cleared on exit, only by the
    /// release after a pickup.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "coso")
        {
            coso = true;
        }
    }


    public void miFuncion()
    {

        firstBool = true;
    }

    public void PrimeraCaida()
    {
        GetComponent<Rigidbody>().useGravity = true;
        myAnimator.SetBool("caminar", false);
    }

    public void QuitarGravity()
    {
        Koso.GetComponent<Rigidbody>().useGravity = false;
    }
}
