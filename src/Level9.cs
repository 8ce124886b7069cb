/*
 * Launches the ball along positive y at the saved speed (2.5 if unset) via the Start object, and
 * on LevelDone unlocks level 10 and turns GameManager's move count into one to three stars.
 */
using UnityEngine;

public class Level9 : MonoBehaviour
{
    GameObject start;
    
    void Awake() {
        start = GameObject.FindGameObjectWithTag("Start");
        start.SendMessage("GetBallSpeed", new Vector2(0, PlayerPrefs.GetFloat("BallSpeed", 2.5f)));
    }
    
    void LevelDone() {
        if(PlayerPrefs.GetInt("LevelProgress", 9) <= 9) {
            PlayerPrefs.SetInt("LevelProgress", 10);    
        }
        
        // Under 12 moves earns 3 stars, 12 to 19 earns 2, 20 or more earns 1; the saved best only
        // ever rises.
        if(GameManager.instance.moves < 12) {
            GameManager.instance.SendMessage("StarsGained", 3);
            if(PlayerPrefs.GetInt("starsOfLevel9") < 3) {
                PlayerPrefs.SetInt("starsOfLevel9", 3);
            }
        } else if(GameManager.instance.moves < 20) {
            GameManager.instance.SendMessage("StarsGained", 2);
            if(PlayerPrefs.GetInt("starsOfLevel9") < 2) {
                PlayerPrefs.SetInt("starsOfLevel9", 2);
            }
        } else {
            GameManager.instance.SendMessage("StarsGained", 1);
            if(PlayerPrefs.GetInt("starsOfLevel9") < 1) {
                PlayerPrefs.SetInt("starsOfLevel9", 1);
            }
        }
    }
}
