using UnityEngine;

public class exit : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // GetKey is true every frame the key is held. Quit does nothing in the editor.
        if (Input.GetKey("escape"))
        {
            Application.Quit();
        }

    }
}
