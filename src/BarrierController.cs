/*
 * A barrier sits on the road until the player picks it up with Space, then follows the player's x.
 * While it is set down, any car that enters its trigger is launched upward, disabled and
 * destroyed. After three such cars the barrier removes itself.
 */
using UnityEngine;

public class BarrierController : MonoBehaviour
{
    int barrierTime = 3;
    /// <summary>
    /// Counts Space presses made near the player, and only its parity matters: odd means carried,
    /// even means set down.
    /// </summary>
    int held;
    public GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        held = 0;
    }

    // Update is called once per frame
    void Update()
    {

        if (held % 2 == 1)
        {
            HeldByPlayer();
        }
        else
            transform.position = new Vector3(transform.position.x, 0.2f, transform.position.z);

        if (Input.GetKeyDown(KeyCode.Space) && Vector3.Distance(transform.position,player.transform.position) < 2f)
        {
            held++;
        }

        if (barrierTime == 0)
        {
            Destroy(gameObject, 0.5f);
        }
    }

    private void HeldByPlayer()
    {
        transform.position = new Vector3(player.transform.position.x, 0.4f, transform.position.z);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only a barrier that is set down stops cars, so with held = 1 a car passes through
        // untouched.
        if (other.gameObject.CompareTag("Car") && held%2 == 0)
        {
            barrierTime--;
            other.gameObject.GetComponent<carController>().enabled = false;
            other.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up * 6000, ForceMode.Impulse);
            Destroy(other.gameObject, 0.5f);
        }
    }

}
