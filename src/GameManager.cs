/*
 * Runs the game in phases using the started counter: at 2 the guide shows until Return is
 * released, at 1 it waits for the next Return press, and at 0 it is in play. Kids call
 * NewChildarrive and cars call NewChildHited. Update turns those counts into level changes, HUD
 * text, and game over once ten kids are hit. gameRunning(false) disables the player and barrier
 * and clears all kids and cars, and once play has begun it also destroys the player.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    private int arrivedChild;
    private int hitedChild;
    int score;
    public int level;

    public TextMeshProUGUI childNumberText;
    public TextMeshProUGUI hitedChildText;
    public TextMeshProUGUI enterText;
    public TextMeshProUGUI gameOverText;
    public TextMeshProUGUI levelText;

    public ScrollRect guideScrollView;

 


    GameObject player;
    GameObject barrier;

    GameObject[] kids;
    GameObject[] cars;

    /// <summary>
    /// SpawnManager keeps its own counter that steps through the same Return release and press, so
    /// spawning begins on the same frame as play.
    /// </summary>
    private int started = 2;

    void Start()
    {

        player = GameObject.Find("Player");
        barrier = GameObject.Find("Barrier");

        gameRunning(false);

        level = 0;
        score = 0;


        childNumberText.gameObject.SetActive(false);
        hitedChildText.gameObject.SetActive(false);
        levelText.gameObject.SetActive(false);
        enterText.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

        // Waits for the key release here, because the started == 1 check below needs a fresh
        // key-down, so one press cannot skip both steps.
        if (started == 2 && Input.GetKeyUp(KeyCode.Return))
        {
            guideScrollView.gameObject.SetActive(false);
            started--;
            enterText.gameObject.SetActive(true);
        }

        // The threshold is five arrivals per level, e.g. 5 at level 0 and 10 at level 1.
        // arrivedChild is never reset, and each level-up moves the target past it, so each
        // threshold fires once.
        if (arrivedChild == (level + 1) * 5)
        {
            LevelUp();
        }


       levelText.SetText("LEVEL" + (level+1).ToString());

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        if (Input.GetKeyDown(KeyCode.Return) && started == 1)
        {
            gameRunning(true);
            started--;
            enterText.gameObject.SetActive(false);
            childNumberText.gameObject.SetActive(true);
            hitedChildText.gameObject.SetActive(true);
            levelText.gameObject.SetActive(true);
        }
        

        childNumberText.SetText("ARRIVED CHILD: " + arrivedChild.ToString());
        hitedChildText.SetText("HITED CHILD: " + hitedChild.ToString());

        // This check repeats every frame after the limit is reached. The player is already null by
        // then, so later calls only clear leftover kids and cars.
        if (hitedChild >= 10)
        {
            gameRunning(false);
            Debug.Log("Game Over!!!");

            gameOverText.SetText("GAME OVER! YOUR SCORE: [" + score.ToString() + "]");
        }
    }

    public void NewChildarrive()
    {
        arrivedChild++;

        // Each arrival is worth level + 1, so at level 2 one kid adds 3 to the score.
        score = score + (level + 1);

        Debug.Log("Number of arrived child: " + arrivedChild.ToString());
    }

    public void NewChildHited()
    {
        hitedChild++;
    }

    private void gameRunning(bool running)
    {
        if(player != null)
            player.GetComponent<PlayerController>().enabled = running;

        if (barrier != null)
            barrier.GetComponent<BarrierController>().enabled = running;

        if (running == false)
        {


            GameObject[] allKids = GameObject.FindGameObjectsWithTag("kid");
            if (allKids.Length != 0)
            {


                foreach (GameObject kid in allKids)
                {
                    if (kid != null)
                        Destroy(kid);

                }
            }

            GameObject[] allCars = GameObject.FindGameObjectsWithTag("Car");

            if (allCars.Length != 0)
            {


                foreach (GameObject car in allCars)
                {
                    if (car != null)
                        Destroy(car);

                }
            }

            // At startup started is 2, so the player is only disabled and survives for the coming
            // game.
            if (started == 0)
            {
                Destroy(player);
                player = null;
            }
            
        }

      
    }

    private void LevelUp()
    {
        level++;
    }

 


}
