/*
 * Launches the ball rightward at the saved speed (2.5 if unset) via the Start object, and on
 * LevelDone unlocks level 2 and turns GameManager's move count into one to three stars.
 */
using UnityEngine;

public class Level1 : MonoBehaviour
{
    GameObject start;
    
    void Awake() {
        start = GameObject.FindGameObjectWithTag("Start");
        start.SendMessage("GetBallSpeed", new Vector2(PlayerPrefs.GetFloat("BallSpeed", 2.5f), 0));
    }
    
    void LevelDone() {
        if(PlayerPrefs.GetInt("LevelProgress", 1) <= 1) {
            PlayerPrefs.SetInt("LevelProgress", 2);
        }

        // Under 3 moves earns 3 stars, 3 to 5 earns 2, 6 or more earns 1; the saved best only ever
        // rises.
        if(GameManager.instance.moves < 3) {
            GameManager.instance.SendMessage("StarsGained", 3);
            if(PlayerPrefs.GetInt("starsOfLevel1") < 3) {
                PlayerPrefs.SetInt("starsOfLevel1", 3);
            }
        } else if(GameManager.instance.moves < 6) {
            GameManager.instance.SendMessage("StarsGained", 2);
            if(PlayerPrefs.GetInt("starsOfLevel1") < 2) {
                PlayerPrefs.SetInt("starsOfLevel1", 2);
            }
        } else {
            GameManager.instance.SendMessage("StarsGained", 1);
            if(PlayerPrefs.GetInt("starsOfLevel1") < 1) {
                PlayerPrefs.SetInt("starsOfLevel1", 1);
            }
        }
    }
}
