/*
 * Launches the ball rightward at the saved speed (2.5 if unset) via the Start object, and on
 * LevelDone unlocks level 4 and turns GameManager's move count into one to three stars.
 */
using UnityEngine;

public class Level3 : MonoBehaviour
{
    GameObject start;
    
    void Awake() {
        start = GameObject.FindGameObjectWithTag("Start");
        start.SendMessage("GetBallSpeed", new Vector2(PlayerPrefs.GetFloat("BallSpeed", 2.5f), 0));
    }
    
    void LevelDone() {
        if(PlayerPrefs.GetInt("LevelProgress") <= 3) {
            PlayerPrefs.SetInt("LevelProgress", 4);
        }

        // Under 8 moves earns 3 stars, 8 to 11 earns 2, 12 or more earns 1; the saved best only
        // ever rises.
        if(GameManager.instance.moves < 8) {
            GameManager.instance.SendMessage("StarsGained", 3);
            if(PlayerPrefs.GetInt("starsOfLevel3") < 3) {
                PlayerPrefs.SetInt("starsOfLevel3", 3);
            }
        } else if(GameManager.instance.moves < 12) {
            GameManager.instance.SendMessage("StarsGained", 2);
            if(PlayerPrefs.GetInt("starsOfLevel3") < 2) {
                PlayerPrefs.SetInt("starsOfLevel3", 2);
            }
        } else {
            GameManager.instance.SendMessage("StarsGained", 1);
            if(PlayerPrefs.GetInt("starsOfLevel3") < 1) {
                PlayerPrefs.SetInt("starsOfLevel3", 1);
            }
        }
    }
}
