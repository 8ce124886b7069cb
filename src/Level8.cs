/*
 * Launches the ball along negative y at the saved speed (5 if unset) via the Start object, and on
 * LevelDone unlocks level 9 and turns GameManager's move count into one to three stars.
 */
using UnityEngine;

public class Level8 : MonoBehaviour
{
    GameObject start;
    
    void Awake() {
        start = GameObject.FindGameObjectWithTag("Start");
        start.SendMessage("GetBallSpeed", new Vector2(0, -PlayerPrefs.GetFloat("BallSpeed", 5f)));
    }
    
    void LevelDone() {
        if(PlayerPrefs.GetInt("LevelProgress", 8) <= 8) {
            PlayerPrefs.SetInt("LevelProgress", 9);   
        }
        
        // Under 9 moves earns 3 stars, 9 to 15 earns 2, 16 or more earns 1; the saved best only
        // ever rises.
        if(GameManager.instance.moves < 9) {
            GameManager.instance.SendMessage("StarsGained", 3);
            if(PlayerPrefs.GetInt("starsOfLevel8") < 3) {
                PlayerPrefs.SetInt("starsOfLevel8", 3);
            }
        } else if(GameManager.instance.moves < 16) {
            GameManager.instance.SendMessage("StarsGained", 2);
            if(PlayerPrefs.GetInt("starsOfLevel8") < 2) {
                PlayerPrefs.SetInt("starsOfLevel8", 2);
            }
        } else {
            GameManager.instance.SendMessage("StarsGained", 1);
            if(PlayerPrefs.GetInt("starsOfLevel8") < 1) {
                PlayerPrefs.SetInt("starsOfLevel8", 1);
            }
        }
    }
}
