/*
 * On any trigger entry, halts the Player-tagged ball, sorts it behind other sprites, has
 * GameManager fade out and reload the scene, and plays Destroyed.
 */
using UnityEngine;

public class DestroyerScript : MonoBehaviour
{   
    GameObject ball;
    
    void Start() {
       ball = GameObject.FindGameObjectWithTag("Player");
    }
    
    void OnTriggerEnter2D (Collider2D collision) {
        ball.SendMessage("GainSpeed",new Vector2(0,0));
        ball.GetComponent<SpriteRenderer>().sortingOrder = -6;
        GameManager.instance.SendMessage("OnDestructorCollide");
        FindObjectOfType<AudioManager>().Play("Destroyed");
    }
}
