/*
 * Stores the speed given through GetBallSpeed; LevelStarted then raises the Player ball's sorting
 * order, sends it that speed via GainSpeed and sets levelStarted.
 */
using UnityEngine;

public class StartScript : MonoBehaviour
{
    private Animator anim;

    private void GetBallSpeed(Vector2 s)
    {
        speed = s;
    }

    GameObject ball;
    Vector2 speed;



    void Start()
    {
        anim = GetComponent<Animator>();
        ball = GameObject.FindGameObjectWithTag("Player");
    }

    /// <summary>
    /// If GetBallSpeed never ran, GainSpeed receives Vector2.zero.
    /// </summary>
    private void LevelStarted()
    {
        ball.GetComponent<SpriteRenderer>().sortingOrder = 1;
        ball.SendMessage("GainSpeed", speed);
        anim.SetBool("levelStarted", true);
    }
}
