/*
 * Tracks one level's round: a click on the Start object begins it, IncMoves and GemRekt messages
 * count moves and gems, and when no gems remain the End object is told it may open. LevelEnd shows
 * the completion panel and, after a delay, the star sprite picked by StarsGained; a destroyer hit
 * fades out and reloads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{

    public int moves;
    public int gemsLeft;
    public int starsGained;
    public float speed;
    public Image stars;

    public Sprite stars0, stars1, stars2, stars3;
    private Sprite earnedStars;

    [SerializeField]
    private GameObject PauseMenuUI;
    [SerializeField]
    private GameObject lvlComplete;

    public static GameManager instance = null;

    public bool levelStarted;
    public bool levelEnded;
    public bool isPaused;
    public bool isLevel;

    public GameObject btnContinue;
    public GameObject fadein, fadeout;
  
    GameObject start, end;
    GameObject [] gems;

    void Awake() {

        // Keeps the first instance; a later copy destroys its GameObject, though the rest of Awake
        // still runs on it this frame.
        if(instance == null) {
            instance = this;
        } else if(instance != this) {
            Destroy(gameObject);
        }

        // Any scene past build index 0 is set up as a level: moves reset, the Start, End and
        // Gemz-tagged objects are looked up, and the gem count is taken once here.
        if(SceneManager.GetActiveScene().buildIndex > 0) {
            isLevel = true;
            moves = 0;
            levelStarted = false;
            levelEnded = false;
            start = GameObject.FindGameObjectWithTag("Start");
            end = GameObject.FindGameObjectWithTag("End");
            gems = GameObject.FindGameObjectsWithTag("Gemz");
            gemsLeft = gems.Length;
            btnContinue.SetActive(false);
        } else {
            isLevel = false;
        }

        speed = PlayerPrefs.GetFloat("BallSpeed", 3f);

        StartCoroutine("FadeIn");
    }

    IEnumerator FadeIn () {
        yield return new WaitForSeconds(1.2f);
        fadein.SetActive(false);
        StopCoroutine("FadeIn");
    }
    
    //Fade to black
    void OnDestructorCollide() {
        fadeout.SetActive(true);       
        StartCoroutine ("FadeOut");
    }

    IEnumerator FadeOut () {
        yield return new WaitForSeconds(1.2f);
        SceneManager.LoadScene (SceneManager.GetActiveScene().buildIndex);
        StopCoroutine("FadeOut");
    }
    
    void GemRekt () {
        gemsLeft--;
    }

    /// <summary>
    /// Values other than 1, 2 or 3 leave earnedStars unchanged.
    /// </summary>
    void StarsGained (int s) {
        starsGained = s;
        if(starsGained == 1) {
            earnedStars = stars1;
        } else if(starsGained == 2) {
            earnedStars = stars2;
        } else if(starsGained == 3) {
            earnedStars = stars3;
        }
    }
    
    //End Level
    void LevelEnd(){
       // levelEnded stops the CanExit sends in Update and lets OnClickEnd leave the level.
       levelEnded = true;
       lvlComplete.SetActive(true);
       FindObjectOfType<AudioManager>().Play("WinSound");
       StartCoroutine(WaitAfterEnd());
    }

    IEnumerator WaitAfterEnd () {
        // The end trigger sends LevelEnd and then LevelDone, whose StarsGained sets earnedStars
        // long before this three-second wait ends; WaitForSeconds uses scaled time, so a zero
        // timeScale would stall it.
        yield return new WaitForSeconds(3f);
        stars.sprite = earnedStars;
        btnContinue.SetActive(true);
        Debug.Log(btnContinue.activeInHierarchy);
        StopCoroutine("WaitAfterEnd");
    }

    public void OnClickEnd() {
        if(levelEnded)
        {
            SceneManager.LoadScene(1);
        }
    }
    
    void IncMoves() {
        moves++;
        Debug.Log("Moves: " + moves);       
    }

    public void Pause() {
        PauseMenuUI.SetActive(true);
        // A zero timeScale freezes physics and scaled waits until Resume or BackToMenu restores
        // it.
        Time.timeScale = 0f;
        isPaused = true;
    }

    public void Resume() {
        PauseMenuUI.SetActive(false);
        Time.timeScale = 1f;
        isPaused = false;
    }

    public void BackToMenu() {
        // timeScale carries over between scenes, so it is reset before loading.
        Time.timeScale = 1f;
        SceneManager.LoadScene(1);
    }

    void Update() {
        // Only the first click inside the Start collider counts; levelStarted then blocks further
        // starts.
        if(Input.GetMouseButtonDown(0) && isLevel && levelStarted == false) {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            BoxCollider2D startCol = start.GetComponent<BoxCollider2D>();

            bool hit = startCol.OverlapPoint(mousePos);

            if(hit) {
                start.SendMessage("LevelStarted");   
                levelStarted = true;
            }
        }

        // Checked every frame, so CanExit is sent again on each frame while the count is zero,
        // until the level has ended.
        if (gemsLeft == 0 && isLevel && !levelEnded)
        {
            end.SendMessage("CanExit");
        }

        if (Input.GetKeyDown(KeyCode.Escape) && isLevel)
        {
            // Escape toggles pause while the completion panel is hidden; once the continue button
            // is shown it returns to scene 1 instead.
            if(isPaused == false && !lvlComplete.activeInHierarchy) {
                Pause();
            } else if (isPaused == true && !lvlComplete.activeInHierarchy) {
                Resume();
            } else if (btnContinue.activeInHierarchy){
                SceneManager.LoadScene(1);
            }
        }
    }
}
