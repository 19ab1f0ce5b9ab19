using UnityEngine;

/// <summary>
/// Has no behaviour. Start and Update are both empty.
/// </summary>
public class TumCo : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
