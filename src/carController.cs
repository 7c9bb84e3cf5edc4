/*
 * Drives a car forward at a speed that grows with GameManager's level and keeps it within 1.7 of
 * its spawn x. It removes the car once it falls below y -5. Hitting a kid launches and disables
 * the kid, records the hit, and destroys both shortly afterwards.
 */
using UnityEngine;

public class carController : MonoBehaviour
{
    Vector3 customGravity = new Vector3(0, -100, 0);
    private float speed;
    private float positionX;
    private GameManager gm;
   
    void Start()
    {
        // Physics.gravity is global, so each new car reapplies the same value to every rigidbody
        // in the scene.
        Physics.gravity = customGravity;
        positionX = transform.position.x;
        speed = 13;
        gm = FindObjectOfType<GameManager>();

        
    }

    // Update is called once per frame
    void Update()
    {

        // This replaces the value set in Start and is recomputed every frame, so cars already on
        // the road speed up at a level-up: 8 at level 0 and 13 at level 1.
        speed = 8 + gm.level * 5;
        transform.Translate(Vector3.forward * Time.deltaTime * speed);

        if (transform.position.y < -5)
        {
            Destroy(gameObject);
        }

        if (transform.position.x < positionX - 1.7 || transform.position.x > positionX + 1.7)
        {
            transform.position = new Vector3(positionX, transform.position.y, transform.position.z);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("kid"))
        {
            Rigidbody kidRB = collision.gameObject.GetComponent<Rigidbody>();
            // Disables the kid's controller, so it cannot snap back to its lane or walk on while
            // it is launched.
            collision.gameObject.GetComponent<KidController>().enabled = false;

            kidRB.AddForce(Vector3.up * 6600, ForceMode.Impulse);
            Destroy(collision.gameObject, 0.5f);

            gm.NewChildHited();

            Debug.Log("Hited the kid!!!");


            Destroy(gameObject, 1f);
        }        
    }
}
