/*
 * Launches the ball leftward (negative x) at the saved speed (2.5 if unset) via the Start object,
 * and on LevelDone unlocks level 5 and turns the move count into one to three stars.
 */
using UnityEngine;

public class Level4 : MonoBehaviour
{
    GameObject start;
    
    void Awake() {
        start = GameObject.FindGameObjectWithTag("Start");
        start.SendMessage("GetBallSpeed", new Vector2(-PlayerPrefs.GetFloat("BallSpeed", 2.5f), 0));
    }
    
    void LevelDone() {
        if(PlayerPrefs.GetInt("LevelProgress") <= 4) {
            PlayerPrefs.SetInt("LevelProgress", 5); 
        }
        
        // Under 11 moves earns 3 stars, 11 to 15 earns 2, 16 or more earns 1; the saved best only
        // ever rises.
        if(GameManager.instance.moves < 11) {
            GameManager.instance.SendMessage("StarsGained", 3);
            if(PlayerPrefs.GetInt("starsOfLevel4") < 3) {
                PlayerPrefs.SetInt("starsOfLevel4", 3);
            }
        } else if(GameManager.instance.moves < 16) {
            GameManager.instance.SendMessage("StarsGained", 2);
            if(PlayerPrefs.GetInt("starsOfLevel4") < 2) {
                PlayerPrefs.SetInt("starsOfLevel4", 2);
            }
        } else {
            GameManager.instance.SendMessage("StarsGained", 1);
            if(PlayerPrefs.GetInt("starsOfLevel4") < 1) {
                PlayerPrefs.SetInt("starsOfLevel4", 1);
            }
        }
    }
}
