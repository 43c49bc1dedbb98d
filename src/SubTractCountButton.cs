/*
 * Raises DelegateM.kSubTractCountDelegate once on click and again every 0.2 seconds while the
 * button is held, with OnPress setting the held flag that Update polls each frame.
 */
using UnityEngine;

public class SubTractCountButton : MonoBehaviour {

    bool bPress = false;
    float timer = 0;
    float fTimer = 0.2f;
	
	// Update is called once per frame
	void Update () 
    {
        if (bPress)
        {
            timer += Time.deltaTime;
            // The timer restarts at zero after each fire, so holding for 0.5 seconds fires at 0.2
            // and 0.4 seconds.
            if (timer >= fTimer)
            {
                timer = 0;
                if (DelegateM.kSubTractCountDelegate != null)
                    DelegateM.kSubTractCountDelegate();
            }
        }
        else
            timer = 0;
	}

    void OnPress(bool press)
    {
        bPress = press;
    }

    void OnClick()
    {
        if (DelegateM.kSubTractCountDelegate != null)
            DelegateM.kSubTractCountDelegate();
    }
}
