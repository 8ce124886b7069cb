/*
 * Any trigger entry reverses the Player ball's velocity and plays WallBounce.
 */
using UnityEngine;

public class WallScript : MonoBehaviour
{
    GameObject ball;

    void Start()
    {
        ball = GameObject.FindGameObjectWithTag("Player");
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        Vector2 newSpeed = ball.GetComponent<Rigidbody2D>().velocity;
        // Both axes are negated, so (3, -2) becomes (-3, 2) and the ball heads straight back.
        newSpeed = new Vector2(-newSpeed.x, -newSpeed.y);
        ball.GetComponent<Rigidbody2D>().velocity = newSpeed;
        FindObjectOfType<AudioManager>().Play("WallBounce");
    }
}
