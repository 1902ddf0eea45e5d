using UnityEngine;
using UnityEngine.SceneManagement;

public class Mainmenu : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        // GetKeyDown is true for one frame only, so one press requests one load.
        if (Input.GetKeyDown(KeyCode.Return))
        {
            SceneManager.LoadScene("Livello2");
        }
    }
}
