/*
 * Moves the player along x only, using the Horizontal axis, and turns it to face the way it moves
 * while driving the walk animation. A Q or W press freezes it for 0.25 s, the same keys that kids
 * and ControlSpace react to.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour
{
    public float speed = 13;
    public float horizontalInput;
    Animator animator;
    CharacterController characterController;

    void Start()
    {
        animator = GetComponentInChildren<Animator>();
        characterController = GetComponent<CharacterController>();
    }

    void Update()
    {

        horizontalInput = Input.GetAxis("Horizontal");
        Vector3 direction = new Vector3(horizontalInput, 0, 0);

        // SimpleMove takes a speed in units per second and applies gravity itself, so no deltaTime
        // is needed here.
        characterController.SimpleMove(direction * speed);

        if (direction != Vector3.zero)
        {
            transform.forward = new Vector3(horizontalInput, 0, 0);
        }

        if (horizontalInput != 0)
            animator.SetBool("walk", true);
        else
            animator.SetBool("walk", false);

        if (Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.W))
            StartCoroutine(standSecond());




    }

    IEnumerator standSecond()
    {
        speed = 0;

        yield return new WaitForSeconds(0.25f);

        speed = 13;
    }
}
