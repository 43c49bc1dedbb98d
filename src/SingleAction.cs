using UnityEngine;

public class SingleAction : MonoBehaviour
{

    void Start()
    {
        // Setting the wrap mode after Play still makes the running clip loop.
        animation.Play();
        animation.wrapMode = WrapMode.Loop;
    }

    // Update is called once per frame
    void Update()
    {
    }


}
