/*
 * Walks a kid along the crossing at z 2.5 and gives it a hop at x 12 and at x -5; the thresholds
 * assume it travels toward negative x. Q stops a kid and W restarts it, but only when the kid is
 * within 1.85 of ControlSpace's x. A kid that bumps into the kid ahead stops two units behind it.
 * Past x -10.5 it reports its arrival to GameManager and is destroyed.
 */
using UnityEngine;

public class KidController : MonoBehaviour
{
    float speed = 3;
    GameObject player;
    GameObject controlSpace;
    Rigidbody kidRB;
    double controlSpaceInterval = 1.85;
    bool jumpedMiddle;
    bool jumpedEnd;
    /// <summary>
    /// Holds 1 while walking and 0 while stopped. It multiplies the forward step, so a stopped kid
    /// keeps its place.
    /// </summary>
    int move;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player");
        controlSpace = GameObject.Find("ControlSpace");

        kidRB = GetComponent<Rigidbody>();

        jumpedMiddle = false;
        jumpedEnd = false;
        move = 1;

        kidRB.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX;


    }

    // Update is called once per frame
    void Update()
    {        

        transform.Translate(Vector3.forward * speed * Time.deltaTime * move);

        // Snaps z back to 2.5 whenever it drifts more than 0.1, for example after a collision
        // pushes it sideways.
        if (transform.position.z > 2.6 || transform.position.z < 2.4)
            transform.position = new Vector3(transform.position.x, transform.position.y, 2.5f);

        if (!jumpedMiddle && transform.position.x < 12)
        {
               kidRB.AddForce(Vector3.up * 6000, ForceMode.Impulse);
               jumpedMiddle = true;
               Debug.Log("Kid jumped in the middle");
            
        }

        if (!jumpedEnd && transform.position.x < -5)
        {
           kidRB.AddForce(Vector3.up * 6000, ForceMode.Impulse);
           jumpedEnd = true;
           Debug.Log("Kid jumped at the end");
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            // The window spans 3.7 units, so with ControlSpace at x 4, kids between 2.15 and 5.85
            // respond.
            if (transform.position.x > controlSpace.transform.position.x - controlSpaceInterval && transform.position.x < controlSpace.transform.position.x + controlSpaceInterval)
            {
                if (move == 1)
                {
                    StopTheKid();
                }
            }
        }
        

        if (Input.GetKeyDown(KeyCode.W))
        {
            if (move == 0)
            {
                if (transform.position.x > controlSpace.transform.position.x - controlSpaceInterval && transform.position.x < controlSpace.transform.position.x + controlSpaceInterval)
                {
                    MakeKidMoving();
                }
            }
        }
        

        Arrive();


    }

    private void MakeKidMoving()
    {
        // A kid restarted between x 10.5 and 12 gets one more hop.
        if (transform.position.x < 12 && transform.position.x > 10.5)
            kidRB.AddForce(Vector3.up * 6000, ForceMode.Impulse);

        move = 1;

    }

    private void StopTheKid()
    {
        move = 0;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("kid"))
        {
            // Only the kid behind reacts, that is the one whose x is larger. It stops two units
            // behind the other kid, which matches the spacing used at spawn.
            if (collision.gameObject.transform.position.x < transform.position.x)
            {
                StopTheKid();
                transform.position = new Vector3(collision.gameObject.transform.position.x + 2, transform.position.y, transform.position.z);
            }
        }
    }

    void Arrive()
    {
        if (transform.position.x < -10.5)
        {
            FindObjectOfType<GameManager>().NewChildarrive();
            Destroy(gameObject);
        }
    }



}
