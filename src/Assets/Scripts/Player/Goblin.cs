using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using ObServerDispatcher;
using Spine;

public class Goblin : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
