/*
 * Plays the AudioSource whenever a Player-tagged collider enters the trigger; the second entry
 * also hides the object seven seconds later.
 */
using UnityEngine;

public class ButtonPorta : MonoBehaviour
{
    int ingressi;
    void Start()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            AudioSource audio = GetComponent<AudioSource>();
            // Checked before the increment, so this is true only on the second entry.
            if (ingressi==1)
            {
                audio.Play();
                Invoke("Disattiva", 7f);
            }
            ingressi = ingressi + 1;
            audio.Play();

        }
    }
    void Disattiva()
    {
        this.gameObject.SetActive(false);
    }
}
