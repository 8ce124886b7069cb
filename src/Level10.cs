/*
 * Launches the ball along negative y at the saved speed (2.5 if unset) via the Start object, and
 * on LevelDone unlocks level 11 and turns GameManager's move count into one to three stars.
 */
using UnityEngine;

public class Level10 : MonoBehaviour
{
    GameObject start;
    
    void Awake() {
        start = GameObject.FindGameObjectWithTag("Start");
        start.SendMessage("GetBallSpeed", new Vector2 (0, -PlayerPrefs.GetFloat("BallSpeed", 2.5f)));
    }
    
    void LevelDone() {
        if(PlayerPrefs.GetInt("LevelProgress", 10) <= 10) {
            PlayerPrefs.SetInt("LevelProgress", 11);
        }

        // Under 8 moves earns 3 stars, 8 to 13 earns 2, 14 or more earns 1; the saved best only
        // ever rises.
        if(GameManager.instance.moves < 8) {
            GameManager.instance.SendMessage("StarsGained", 3);
            if(PlayerPrefs.GetInt("starsOfLevel10") < 3) {
                PlayerPrefs.SetInt("starsOfLevel10", 3);
            }
        } else if(GameManager.instance.moves < 14) {
            GameManager.instance.SendMessage("StarsGained", 2);
            if(PlayerPrefs.GetInt("starsOfLevel10") < 2) {
                PlayerPrefs.SetInt("starsOfLevel10", 2);
            }
        } else {
            GameManager.instance.SendMessage("StarsGained", 1);
            if(PlayerPrefs.GetInt("starsOfLevel10") < 1) {
                PlayerPrefs.SetInt("starsOfLevel10", 1);
            }
        }
    }
}
