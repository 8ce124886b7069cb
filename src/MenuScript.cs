/*
 * Drives the main menu: starts the Player-tagged ball moving, marks which speed is saved, applies
 * the saved volume to the mixer and slider, and handles play, quit, progress reset, speed choice
 * and Escape navigation between submenus. The BallSpeed, LevelProgress and starsOfLevel keys
 * written here are read by the levels and the level select.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using UnityEngine.UI;

public class MenuScript : MonoBehaviour
{
    
    GameObject ball;
    public AudioMixer am;
    [SerializeField]
    Text slow, fast;
    [SerializeField]
    Slider volumeSlider;
    [SerializeField]
    GameObject optionsMenu, creditsMenu, mainMenu;
    
    void Start() {
       ball = GameObject.FindGameObjectWithTag("Player");
       // The menu ball moves right at the saved speed, or 2.5 if none is saved.
       ball.SendMessage("GainSpeed",new Vector2(PlayerPrefs.GetFloat("BallSpeed", 2.5f), 0));

       // Only an exact 2.5 marks slow as chosen; any other saved value marks fast. Orange is the
       // chosen speed, cyan the other.
       if(PlayerPrefs.GetFloat("BallSpeed", 2.5f) == 2.5f) {
           slow.color = new Color(255/255f,157/255f,0);
           fast.color = new Color(70/255f,248/255f,255/255f);
       } else {
           fast.color = new Color(255/255f,157/255f,0);
           slow.color = new Color(70/255f,248/255f,255/255f);
       }

       float volume = PlayerPrefs.GetFloat("GameVolume", 0);
       am.SetFloat("Volume", volume);
       volumeSlider.value = volume;
    }

    public void OnClickPlay() {
        SceneManager.LoadScene(1);
    }

    public void OnClickQuit() {
        Application.Quit();
    }

    public void OnClickReset() {
        if(PlayerPrefs.HasKey("LevelProgress")) {
            PlayerPrefs.SetInt("LevelProgress", 1);
        }

        // Deletes saved stars for levels 1 to 30, which the level select then reads as 0.
        for(var i=1; i <= 30; i++) {
            if (PlayerPrefs.HasKey("starsOfLevel" + i)) {
                PlayerPrefs.DeleteKey("starsOfLevel" + i);
            }
        }    
    }

    public void SpeedLow() {
        PlayerPrefs.SetFloat("BallSpeed", 2.5f);
        slow.color = new Color(255/255f,157/255f,0);
        fast.color = new Color(70/255f,248/255f,255/255f);
    }
    
    public void SpeedFast() {
        PlayerPrefs.SetFloat("BallSpeed", 5);
        fast.color = new Color(255/255f,157/255f,0);
        slow.color = new Color(70/255f,248/255f,255/255f);
    }
    
    public void SetVolume(float volume)
    {
        am.SetFloat("Volume", volume);
        PlayerPrefs.SetFloat("GameVolume", volume);
        // -80 gives listener volume 0, -40 gives 0.5, 0 gives 1.
        AudioListener.volume = 1f - -volume / 80f;
    }

    void Update(){
        if(Input.GetKeyDown(KeyCode.Escape)) {
            // Escape first closes the credits or options panel back to the main menu; only from
            // the main menu does it quit.
            if(creditsMenu.activeInHierarchy)
            {
                creditsMenu.SetActive(false);
                mainMenu.SetActive(true);
            }
            else if(optionsMenu.activeInHierarchy)
            {
                optionsMenu.SetActive(false);
                mainMenu.SetActive(true);
            }
            else
            {
                Application.Quit();
            }
        }
    }
}
