/*
 * Shows the current population with three digit sprites and the total with two. Each digit of the
 * current value is kept in a field. When a digit changes, its sprite plays a scale tween, and a
 * finish handler resets that tween to its start, ready for the next change. The number of active
 * sprites follows the value's magnitude.
 */
using UnityEngine;

public class UpdatePopulation : MonoBehaviour
{
    public UISprite[] populationSprite;
    public UISprite[] totalPopulationSprite;
    /// <summary>
    /// Last shown digits, compared on each update to decide which sprites animate.
    /// </summary>
    public int unitsDigit;
    public int tensDigit;
    public int HundredDigit;

    void unitsDigitTweenFinish()
    {
        populationSprite[0].GetComponent<TweenScale>().ResetToBeginning();
    }

    void tensDigitTwennFinish()
    {
        populationSprite[1].GetComponent<TweenScale>().ResetToBeginning();
    }

    void HundredDigitTwennFinish()
    {
        populationSprite[2].GetComponent<TweenScale>().ResetToBeginning();
    }


    /// <summary>
    /// Example: going from 19 to 20 changes the ones (9 to 0) and the tens (1 to 2), so two sprites
    /// pulse and the hundreds sprite stays still.
    /// </summary>
    public void UpdateShowPopulation( int population)
    {
        if (unitsDigit != (population % 10))
        {
            unitsDigit = population % 10;
            populationSprite[0].GetComponent<TweenScale>().PlayForward();
            EventDelegate.Add(populationSprite[0].GetComponent<TweenScale>().onFinished, unitsDigitTweenFinish);
        }
        if (tensDigit != ((population % 100) / 10))
        {
            tensDigit = (population % 100) / 10;
            populationSprite[1].GetComponent<TweenScale>().PlayForward();
            EventDelegate.Add(populationSprite[1].GetComponent<TweenScale>().onFinished, tensDigitTwennFinish);
        }
        if (HundredDigit != (population / 100))
        {
            HundredDigit = population / 100;
            populationSprite[2].GetComponent<TweenScale>().PlayForward();
            EventDelegate.Add(populationSprite[2].GetComponent<TweenScale>().onFinished, HundredDigitTwennFinish);
        }
        // A negative population matches no branch, so the active states stay as they were.
        if ( population >= 0 && population < 10)
        {
            populationSprite[0].gameObject.SetActive(true);
            populationSprite[1].gameObject.SetActive(false);
            populationSprite[2].gameObject.SetActive(false);
        }
        else if ( population >= 10 && population < 100)
        {
            populationSprite[0].gameObject.SetActive(true);
            populationSprite[1].gameObject.SetActive(true);
            populationSprite[2].gameObject.SetActive(false);

        }
        else if (population >= 100)
        {
            populationSprite[0].gameObject.SetActive(true);
            populationSprite[1].gameObject.SetActive(true);
            populationSprite[2].gameObject.SetActive(true);
        }
        populationSprite[0].spriteName = (population % 10).ToString();
        populationSprite[1].spriteName = ((population % 100) / 10).ToString();
        // The hundreds sprite takes population / 100 as is, with no modulo.
        populationSprite[2].spriteName = (population / 100).ToString();
    }


    /// <summary>
    /// Uses two sprites, ones and tens. Values of 100 or more leave the active states unchanged,
    /// and the tens sprite name is totalPopulation / 10.
    /// </summary>
    public void UpdateShowTotalPopulation( int totalPopulation) 
    {
       
            if (totalPopulation >= 0 && totalPopulation < 10)
            {
                totalPopulationSprite[0].gameObject.SetActive(true);
                totalPopulationSprite[1].gameObject.SetActive(false);
            }
            else if (totalPopulation >= 10 && totalPopulation < 100)
            {
                totalPopulationSprite[0].gameObject.SetActive(true);
                totalPopulationSprite[1].gameObject.SetActive(true);
            }
            totalPopulationSprite[0].spriteName = (totalPopulation % 10).ToString();
            totalPopulationSprite[1].spriteName = (totalPopulation / 10).ToString();
        
    }
}
