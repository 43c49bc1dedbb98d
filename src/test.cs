using UnityEngine;


public class test : MonoBehaviour
{
    public GameObject obj;
    // Use this for initialization
    void Start()
    {
  
        // Logs the real seconds spent instantiating obj once, unaffected by Time.timeScale.
        float time = Time.realtimeSinceStartup;
        for (int i = 0; i < 1; i++)
        {
            GameObject.Instantiate(obj);


        }




        Debug.Log(Time.realtimeSinceStartup - time);


       



    }




    // Update is called once per frame
    void Update()
    {



    }


  
}
