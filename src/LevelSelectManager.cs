/*
 * Reads saved progress and each level's best star count, locks buttons past the furthest unlocked
 * level, sets each button's star sprite, and loads scenes by name or returns to scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelectManager : MonoBehaviour
{
    public static int progress;

    public Sprite lvlButton0, lvlButton1, lvlButton2, lvlButton3;
    
    int stars;
    
    public Button [] levels;

    void Awake() {
        progress = PlayerPrefs.GetInt("LevelProgress", 1);
        
        for(var i = 0; i < levels.Length; i++) {
            // Button i is level i + 1: with progress 3, buttons 0 to 2 are left as they are and
            // button 3 onward is made non-interactable.
            if(progress < i + 1) {
                levels[i].interactable = false;
            }

            // A level never rated reads 0; a count outside 0 to 3 keeps the button's existing
            // sprite.
            stars = PlayerPrefs.GetInt("starsOfLevel" + (i + 1), 0);

            if(stars == 0) {
                levels[i].GetComponent<Image>().sprite = lvlButton0;
            } else if(stars == 1) {
                levels[i].GetComponent<Image>().sprite = lvlButton1;
            } else if(stars == 2) {
                levels[i].GetComponent<Image>().sprite = lvlButton2;
            } else if(stars == 3) {
                levels[i].GetComponent<Image>().sprite = lvlButton3;
            }
        }
    }

    public void Select (string levelName) {
        SceneManager.LoadScene(levelName);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene(0);
        }
    }
    
    public void BackButton() {
        SceneManager.LoadScene(0);
        
    }
}
