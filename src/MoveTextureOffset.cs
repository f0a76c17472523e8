/*
 * Scrolls the renderer's main texture vertically by elapsed time multiplied by speed.
 */
using UnityEngine;

public class MoveTextureOffset : MonoBehaviour
{
    float speed = 0.02f;

    private void Update()
    {
        Vector2 offset = new Vector2(0, Time.time * speed);
        GetComponent<Renderer>().material.mainTextureOffset = offset;
    }
}
