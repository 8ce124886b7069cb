/*
 * Launches the ball rightward at the saved speed (5 if unset) via the Start object, and on
 * LevelDone unlocks level 8 and turns GameManager's move count into one to three stars.
 */
using UnityEngine;

public class Level7 : MonoBehaviour
{
    GameObject start;
    
    void Awake() {
        start = GameObject.FindGameObjectWithTag("Start");
        start.SendMessage("GetBallSpeed", new Vector2(PlayerPrefs.GetFloat("BallSpeed", 5f), 0));
    }
    
    void LevelDone() {
        if(PlayerPrefs.GetInt("LevelProgress", 7) <= 7) {
            PlayerPrefs.SetInt("LevelProgress", 8);    
        }
        
        // Under 21 moves earns 3 stars, 21 to 29 earns 2, 30 or more earns 1; the saved best only
        // ever rises.
        if(GameManager.instance.moves < 21) {
            GameManager.instance.SendMessage("StarsGained", 3);
            if(PlayerPrefs.GetInt("starsOfLevel7") < 3) {
                PlayerPrefs.SetInt("starsOfLevel7", 3);
            }
        } else if(GameManager.instance.moves < 30) {
            GameManager.instance.SendMessage("StarsGained", 2);
            if(PlayerPrefs.GetInt("starsOfLevel7") < 2) {
                PlayerPrefs.SetInt("starsOfLevel7", 2);
            }
        } else {
            GameManager.instance.SendMessage("StarsGained", 1);
            if(PlayerPrefs.GetInt("starsOfLevel7") < 1) {
                PlayerPrefs.SetInt("starsOfLevel7", 1);
            }
        }
    }
}
