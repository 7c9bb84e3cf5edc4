/*
 * Keeps a translucent marker under the player at a fixed z. A W press tints its material green and
 * a Q press tints it red, and each tint returns to grey after a quarter second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControlSpace : MonoBehaviour
{
    public Material material;
    GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player");
        // Sets the same grey that both coroutines restore, so the marker starts in its resting
        // colour.
        material.SetColor("_Color", new Color(0.6f, 0.6f, 0.6f, 0.3f));

    }

    // Update is called once per frame
    void Update()
    {
        // GameManager destroys the player at game over, so the marker just stays where it last
        // was.
        if (player != null) {
            transform.position = new Vector3(player.transform.position.x, 0.2f, -2.5f);
        }

        if (Input.GetKeyDown(KeyCode.W))
            StartCoroutine(ColorToGreen());

        if (Input.GetKeyDown(KeyCode.Q))
            StartCoroutine(ColorToRed());


    }

    /// <summary>
    /// Each press starts its own coroutine, so quick presses overlap, and each one still ends by
    /// setting grey.
    /// </summary>
    IEnumerator ColorToGreen()
    {
        material.SetColor("_Color", new Color(0f, 0.5f, 0f, 0.3f));

        yield return new WaitForSeconds(0.25f);

        material.SetColor("_Color", new Color(0.6f, 0.6f, 0.6f, 0.3f));
    }

    IEnumerator ColorToRed()
    {
        material.SetColor("_Color", new Color(0.5f, 0f, 0f, 0.3f));

        yield return new WaitForSeconds(0.25f);

        material.SetColor("_Color", new Color(0.6f, 0.6f, 0.6f, 0.3f));
    }
}
