/*
 * Launches the ball rightward at the saved speed (2.5 if unset) via the Start object, and on
 * LevelDone unlocks level 3 and turns GameManager's move count into one to three stars.
 */
using UnityEngine;

public class Level2 : MonoBehaviour
{
    GameObject start;
    
    void Awake() {
        start = GameObject.FindGameObjectWithTag("Start");
        start.SendMessage("GetBallSpeed", new Vector2(PlayerPrefs.GetFloat("BallSpeed", 2.5f), 0));
    }
    
    void LevelDone() {
        if(PlayerPrefs.GetInt("LevelProgress") <= 2) {
            PlayerPrefs.SetInt("LevelProgress", 3);
        }

        // Inclusive bounds here: 7 moves earns 3 stars, 8 to 10 earns 2, 11 or more earns 1; the
        // saved best only ever rises.
        if(GameManager.instance.moves <= 7) {
            GameManager.instance.SendMessage("StarsGained", 3);
            if(PlayerPrefs.GetInt("starsOfLevel2") < 3) {
                PlayerPrefs.SetInt("starsOfLevel2", 3);
            }
        } else if(GameManager.instance.moves <= 10) {
            GameManager.instance.SendMessage("StarsGained", 2);
            if(PlayerPrefs.GetInt("starsOfLevel2") < 2) {
                PlayerPrefs.SetInt("starsOfLevel2", 2);
            }
        } else {
            GameManager.instance.SendMessage("StarsGained", 1);
            if(PlayerPrefs.GetInt("starsOfLevel2") < 1) {
                PlayerPrefs.SetInt("starsOfLevel2", 1);
            }
        }
    }
}
