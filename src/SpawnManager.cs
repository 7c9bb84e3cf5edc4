/*
 * Follows the same two-step Return sequence as GameManager and then starts two repeating timers.
 * One spawns a random car every 2 s after a 1 s delay, the other spawns a group of kids every 8 s.
 * Cars appear at z 90 in one of four lanes, and kids appear in a row at z 2.5.
 */
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    public GameObject[] carPrefabs;
    public GameObject[] kidPrefabs;


    private float[] spawnPositionsXCar =
    {
        -3.7f,  
         3.2f, 
        13.7f,
        20.5f
    };

    private float spawnPositionXKidInitial;

    private float startDelayCar = 1;
    private float timeIntervalCar = 2;


    private int started = 2;
    private int kidNumber;

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Return) && started == 2)
        {
            started--;
        }

        if (Input.GetKeyDown(KeyCode.Return) && started == 1)
        {
            started--;
            InvokeRepeating("SpawnRandomCar", startDelayCar, timeIntervalCar);
            InvokeRepeating("SpawnRandomKid", 1, 8);
        }

        // Recounts the kids every frame. SpawnRandomKid adds each new batch to this count, so the
        // number stays close to correct until the next recount.
        kidNumber = GameObject.FindGameObjectsWithTag("kid").Length;
    }

    void SpawnRandomCar()
    {
        // The upper bound is exclusive, so this picks one of the four lane x values.
        int randomCarSpawnPos = Random.Range(0, 4);

        Vector3 spawnPosCar = new Vector3(spawnPositionsXCar[randomCarSpawnPos], 0, 90);

        int randomCarPrefabIndex = Random.Range(0, carPrefabs.Length);



        Instantiate(carPrefabs[randomCarPrefabIndex], spawnPosCar, carPrefabs[randomCarPrefabIndex].transform.rotation);

    }

    void SpawnRandomKid()
    {
        // A new group appears only while fewer than four kids remain, so with 3 present up to 4
        // more can be added.
        if (kidNumber < 4)
        {
            spawnPositionXKidInitial = 25.5f;

            // The upper bound is exclusive, so each group holds 2 to 4 kids.
            int randomKidAmount = Random.Range(2, 5);
            kidNumber = kidNumber + randomKidAmount;

            for (int i = 0; i < randomKidAmount; i++)
            {
                Vector3 spawnPosKid = new Vector3(spawnPositionXKidInitial, 0, 2.5f);

                int randomKidPrefabIndex = Random.Range(0, kidPrefabs.Length);



                Instantiate(kidPrefabs[randomKidPrefabIndex], spawnPosKid, kidPrefabs[randomKidPrefabIndex].transform.rotation);

                // Kids are spaced 2 units apart, so a group of three starts at x 25.5, 27.5 and
                // 29.5.
                spawnPositionXKidInitial += 2;

            }
        }

    }

    

}
