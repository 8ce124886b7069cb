/*
 * Caches the ball's Rigidbody2D and, on a GainSpeed message from other scripts, sets its velocity
 * outright.
 */
using UnityEngine;

public class BallController : MonoBehaviour
{
    Rigidbody2D rb;
    public Vector2 speed;

    void Awake() {
       rb = GetComponent<Rigidbody2D>(); 
    }
    
    void GainSpeed (Vector2 vel) { 
        rb.velocity = vel;
    }
    
}
