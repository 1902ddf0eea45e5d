using UnityEngine;

/// <summary>
/// Has no behaviour, because Start and Update are empty.
/// </summary>
public class CameraController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
