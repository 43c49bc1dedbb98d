/*
 * Flies its GameObject toward target each frame and hides it on arrival. The object is hidden on
 * Awake; StartPlay activates it and runs Shoot inside EndPlay, which deactivates the object once
 * Shoot clears move.
 */
using UnityEngine;
using System.Collections;

public class FlyEffect : MonoBehaviour
{
    public GameObject target;
    private float distance;
    private bool move = true;

    private void Awake()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void StartPlay()
    { 
        gameObject.SetActive(true);
        distance = Vector3.Distance(transform.position, target.transform.position);
        move = true;
        StartCoroutine(EndPlay());
    }

    IEnumerator EndPlay()
    {
        yield return StartCoroutine(Shoot());

        if (!move)
        {
            gameObject.SetActive(false);
        }
    }

    IEnumerator Shoot()
    {
        while (move)
        {
            // The target's position is read every frame, so a moving target is followed.
            Vector3 targetPos = target.transform.position;

            transform.localScale = Vector3.one;

            float currentDist = Vector3.Distance(transform.position, target.transform.position);

            if (currentDist < 0.05f)
            {
                move = false;
            }

            // The step is capped at the remaining distance so the object cannot overshoot. At 5
            // units per second and a 0.02 s frame the cap is 0.1, so from 0.03 away the object
            // moves exactly 0.03. The check above has already cleared move in that frame, so the
            // loop exits after this yield.
            transform.Translate(Vector3.Normalize(targetPos - transform.position) * Mathf.Min(5 * Time.deltaTime, currentDist), Space.World);
            yield return null;
        }
    }
}
