using UnityEngine;


public class EndScript : MonoBehaviour
{
    Animator anim;
    bool canExit; 
    GameObject lvlMgr;
        
    void Awake() {
       anim = GetComponent<Animator>();
       lvlMgr = GameObject.FindGameObjectWithTag("LevelManager");
    }

    /// <summary>
    /// GameManager sends this every frame once no gems are left until the level ends, so it must
    /// stay cheap and safe to repeat.
    /// </summary>
    void CanExit() {
        canExit = true;
        anim.SetBool("endActive", true);
    }
    
    void OnTriggerEnter2D (Collider2D collision) 
    {
        // The exit only reacts to the ball, and only after CanExit has run.
        if(collision.CompareTag("Player") && canExit) 
        {
            // LevelEnd runs before LevelDone, and both are sent in the same frame. The stars
            // sprite is read three seconds later in WaitAfterEnd, after LevelDone has set it.
            GameManager.instance.SendMessage("LevelEnd");
            anim.SetBool("endActive", false);
            lvlMgr.SendMessage("LevelDone");
            collision.gameObject.GetComponent<SpriteRenderer>().sortingOrder = -6;
            collision.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        }
    }
}
