/*
 * Spins this object clockwise about Z at speed degrees per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoopTurn : MonoBehaviour
{
    public float speed = 100;


    private void Update()
    {
        this.transform.Rotate(0, 0, -speed * Time.deltaTime);
    }
}
