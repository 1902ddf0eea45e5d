using UnityEngine;
using UnityEngine.SceneManagement;

public class sequenzal3 : MonoBehaviour
{
    PlayerController scripting;
    int errori;
    bool Pulsante;
    int attivazioni;
    int sequenza;
    // Start is called before the first frame update
    void Start()
    {

        // Needs a PlayerController on this same object, because Audiono disables it.
        scripting = GetComponent<PlayerController>();
    }


    /// <summary>
    /// Called by name through Invoke.
    /// </summary>
    void Cambio()
    {
        SceneManager.LoadScene("livello2");
    }

    void Audiono()
    {
        // Freezes the player while the restart is pending.
        scripting.enabled = false;
        // The 5-second delay lets the error sound play before the scene reloads.
        Invoke("Cambio", 5f);

    }

    void Update()
    {

        // Two mistakes end the attempt, and this check repeats every frame while errori stays 2.
        if (errori == 2)
        {
            Invoke("Audiono", 0f);
        }

    }

    private void OnTriggerEnter(Collider other)
    {

        // Touching the door button enables the sequence buttons. attivazioni counts them.
        if (other.gameObject.CompareTag("porta") && Pulsante == false) //se il player tocca il pulsante della porta...
        {
            Pulsante = true; //pulsante diventa true, quindi si aprono le porte
            attivazioni++;
        }

        if (other.gameObject.CompareTag("pulsante1") && Pulsante == true) //se il player pigia il primo pulsante della sequenza del livello...
        {
            // The order is 1, 2, 3, 4, 2, 1. Button 1 is valid first (0 to 1) and last (5 to 6).
            if (sequenza == 0||sequenza==5)
            {
                sequenza = sequenza + 1;
             
            }
            else
            {
                AudioSource audio = GetComponent<AudioSource>();
                audio.Play();
                errori = errori + 1;
                sequenza = 0;
                // Only before the second activation does a mistake require touching the door
                // button again.
                if (attivazioni < 2)
                {
                    Pulsante = false;
                }
            }
        }

        if (other.gameObject.CompareTag("pulsante2") && Pulsante == true) //se il player pigia il secondo pulsante della sequenza del livello...
        {
            // Button 2 is valid second (1 to 2) and fifth (4 to 5).
            if (sequenza == 1 ||sequenza==4)
            {
                sequenza = sequenza + 1;
               
            }
            else
            {
                AudioSource audio = GetComponent<AudioSource>();
                audio.Play();
                errori = errori + 1;
                sequenza = 0;
                if (attivazioni < 2)
                {
                    Pulsante = false;
                }
            }
        }
        if (other.gameObject.CompareTag("pulsante3") && Pulsante == true) //se il player pigia il terzo pulsante della sequenza del livello...
        {
            if (sequenza == 2) 
            {
                sequenza = sequenza + 1;
 
            }
            else
            {
                // A wrong press plays the sound, adds a mistake and restarts the sequence from
                // button 1.
                AudioSource audio = GetComponent<AudioSource>();
                audio.Play();
                errori = errori + 1;
                sequenza = 0;
                if (attivazioni < 2)
                {
                    Pulsante = false;
                }
            }
        }
        if (other.gameObject.CompareTag("pulsante4") && Pulsante == true) //se il player pigia il quarto pulsante della sequenza del livello...
        {
            if (sequenza == 3) 
            {
                sequenza = sequenza + 1;
  
            }
            else
            {
                AudioSource audio = GetComponent<AudioSource>();
                audio.Play();
                errori = errori + 1;
                sequenza = 0;
                if (attivazioni < 2)
                {
                    Pulsante = false;
                }
            }
        }
    }
    void OnTriggerStay(Collider other)
    {
        // The door opens only at 6, after all six presses in order.
        if (sequenza == 6 && other.gameObject.CompareTag("portatrigger"))
        {
            // Pushes the door along its trigger's negative right axis every physics step while the
            // player stays.
            other.GetComponentInParent<Rigidbody>().AddForce(other.transform.right * -150000f); //se la sequenza è completa, si apre la porta
        }

    }
}
