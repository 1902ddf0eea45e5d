/*
 * Plays the attached AudioSource whenever a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class ButtonPress : MonoBehaviour
{
    void Start()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            AudioSource audio = GetComponent<AudioSource>();
            audio.Play();

        }
    }
}
