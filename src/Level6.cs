/*
 * Launches the ball rightward at the saved speed (5 if unset) via the Start object, and on
 * LevelDone unlocks level 7 and turns GameManager's move count into one to three stars.
 */
using UnityEngine;

public class Level6 : MonoBehaviour
{
    GameObject start;
    
    void Awake() {
        start = GameObject.FindGameObjectWithTag("Start");
        start.SendMessage("GetBallSpeed", new Vector2(PlayerPrefs.GetFloat("BallSpeed", 5f), 0));
    }
    
    void LevelDone() {
        if(PlayerPrefs.GetInt("LevelProgress", 6) <= 6) {
            PlayerPrefs.SetInt("LevelProgress", 7);  
        }
        
        // Under 14 moves earns 3 stars, 14 to 19 earns 2, 20 or more earns 1; the saved best only
        // ever rises.
        if(GameManager.instance.moves < 14) {
            GameManager.instance.SendMessage("StarsGained", 3);
            if(PlayerPrefs.GetInt("starsOfLevel6") < 3) {
                PlayerPrefs.SetInt("starsOfLevel6", 3);
            }
        } else if(GameManager.instance.moves < 20) {
            GameManager.instance.SendMessage("StarsGained", 2);
            if(PlayerPrefs.GetInt("starsOfLevel6") < 2) {
                PlayerPrefs.SetInt("starsOfLevel6", 2);
            }
        } else {
            GameManager.instance.SendMessage("StarsGained", 1);
            if(PlayerPrefs.GetInt("starsOfLevel6") < 1) {
                PlayerPrefs.SetInt("starsOfLevel6", 1);
            }
        }
    }
}
