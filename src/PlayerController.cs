/*
 * Moves the player. Each frame, Update samples the ground and the raw axes, turns toward the
 * direction relative to the camera, and slides the transform forward. FixedUpdate uses a buffered
 * jump only when the player is grounded. A nextlevel trigger loads the next build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour

{


    public float velocita = 5f;
    public float velocitaturn = 10f;
    public bool terreno=true;
    float GroundDistance = 0.2f;   
    Vector2 input;
    bool salto;
    float angle;
    public Transform groundChecker;
    Quaternion targetrotation;
    Transform cam;
    Rigidbody rb;
    public LayerMask Ground;
    void Start()
    {

        cam = Camera.main.transform;
        rb = GetComponent<Rigidbody>();
        terreno = true;

    }

    void Update()
    {

        terreno = Physics.CheckSphere(groundChecker.position, GroundDistance, Ground, QueryTriggerInteraction.Ignore);
        // The press is kept for the next physics step, as a frame may run no FixedUpdate.
        if (Input.GetButtonDown("Jump"))
            salto = true;
        GetInput();
        // Moves only when an axis reaches full magnitude; smaller values on both axes return
        // early, so rotation and position stay unchanged.
        if (Mathf.Abs(input.x) < 1 && Mathf.Abs(input.y) < 1)
            return;

        CalculateDirection();
        Rotate();
        Move();


    }

    void GetInput()
    {

        input.x = Input.GetAxisRaw("Horizontal");
        input.y = Input.GetAxisRaw("Vertical");

    }

    void CalculateDirection()
    {

        // Atan2(x, y) measures from forward, so input (1,0) gives 90°, and adding the camera yaw
        // makes it relative to the camera.
        angle = Mathf.Atan2(input.x, input.y);
        angle = Mathf.Rad2Deg * angle;
        angle += cam.eulerAngles.y;
    }

    void Rotate()
    {

        targetrotation = Quaternion.Euler(0, angle, 0);
        transform.rotation = Quaternion.Slerp(transform.rotation, targetrotation, velocitaturn * Time.deltaTime);

    }

    void Move()
    {

        transform.position += transform.forward * velocita * Time.deltaTime;
    }

    void FixedUpdate()
    {
        if (salto && terreno)
        {
            // Replaces the whole velocity, zeroing horizontal motion; clearing terreno blocks a
            // second jump until Update re-checks the ground.
            rb.velocity = new Vector3(0, 6, 0);
            terreno = false;

        }
        salto = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("nextlevel"))
        {

            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1); //carica la scena con indice maggiore di uno rispetto alla scena attiva ( qindi passa alla scena successiva)
        }
    }

}
