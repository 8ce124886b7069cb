/*
 * Launches the ball rightward at the saved speed (5 if unset) via the Start object, and on
 * LevelDone unlocks level 6 and turns GameManager's move count into one to three stars.
 */
using UnityEngine;

public class Level5 : MonoBehaviour
{
    GameObject start;
    
    void Awake() {
        start = GameObject.FindGameObjectWithTag("Start");
        start.SendMessage("GetBallSpeed", new Vector2(PlayerPrefs.GetFloat("BallSpeed", 5f), 0));
    }
    
    void LevelDone() {
        if(PlayerPrefs.GetInt("LevelProgress") <= 5) {
            PlayerPrefs.SetInt("LevelProgress", 6);
        }

        // Under 19 moves earns 3 stars, 19 to 23 earns 2, 24 or more earns 1; the saved best only
        // ever rises.
        if(GameManager.instance.moves < 19) {
            GameManager.instance.SendMessage("StarsGained", 3);
            if(PlayerPrefs.GetInt("starsOfLevel5") < 3) {
                PlayerPrefs.SetInt("starsOfLevel5", 3);
            }
        } else if(GameManager.instance.moves < 24) {
            GameManager.instance.SendMessage("StarsGained", 2);
            if(PlayerPrefs.GetInt("starsOfLevel5") < 2) {
                PlayerPrefs.SetInt("starsOfLevel5", 2);
            }
        } else {
            GameManager.instance.SendMessage("StarsGained", 1);
            if(PlayerPrefs.GetInt("starsOfLevel5") < 1) {
                PlayerPrefs.SetInt("starsOfLevel5", 1);
            }
        }
    }
}
