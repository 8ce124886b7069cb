/*
 * When the Player touches it, decrements GameManager's gem count, removes this gem and plays the
 * Gems sound.
 */
using UnityEngine;

public class GemScript : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision) {
        if(collision.CompareTag("Player")) {
            GameManager.instance.SendMessage("GemRekt");
            Destroy(gameObject);
            FindObjectOfType<AudioManager>().Play("Gems");
        }
    }

}
