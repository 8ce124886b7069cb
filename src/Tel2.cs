/*
 * Moves whatever enters this trigger onto the T1-tagged object. Before the move, it sends that
 * object InActive, which makes it ignore entries for 0.1 s, so the arrival does not bounce
 * straight back here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tel2 : MonoBehaviour
{

    GameObject ball;
    GameObject tel1;

    bool t1active;

    void Awake()
    {
        ball = GameObject.FindGameObjectWithTag("Player");
        tel1 = GameObject.FindGameObjectWithTag("T1");
        t1active = true;
    }

    private void InActive()
    {
        StartCoroutine(WaitonArrive());
    }

    IEnumerator WaitonArrive()
    {
        // While this flag is false, OnTriggerEnter2D ignores entries, so an object the partner
        // just moved here stays put.
        t1active = false;
        yield return new WaitForSeconds(.1f);
        t1active = true;
        StopCoroutine("WaitonArrive");
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (t1active)
        {
            tel1.SendMessage("InActive");
            FindObjectOfType<AudioManager>().Play("Teleported");
            other.transform.position = tel1.transform.position;
        }
    }
}
