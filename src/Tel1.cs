/*
 * Moves whatever enters this trigger onto the T2-tagged object. Before the move, it sends that
 * object InActive, which makes it ignore entries for 0.1 s, so the arrival does not bounce
 * straight back here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tel1 : MonoBehaviour
{

    GameObject ball;
    GameObject tel2;

    bool t2active;

    void Awake()
    {
        ball = GameObject.FindGameObjectWithTag("Player");
        tel2 = GameObject.FindGameObjectWithTag("T2");
        t2active = true;
    }

    private void InActive()
    {
        StartCoroutine(WaitonArrive());
    }

    IEnumerator WaitonArrive()
    {
        // While this flag is false, OnTriggerEnter2D ignores entries, so an object the partner
        // just moved here stays put.
        t2active = false;
        yield return new WaitForSeconds(.1f);
        t2active = true;
        StopCoroutine("WaitonArrive");
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (t2active)
        {
            tel2.SendMessage("InActive");
            FindObjectOfType<AudioManager>().Play("Teleported");
            other.transform.position = tel2.transform.position;
        }
    }
}
