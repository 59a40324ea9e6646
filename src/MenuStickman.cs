/*
 * After a 2.2 second delay, applies a negative torque to the Rigidbody2D every frame for about one
 * second of game time, giving a single swing push.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuStickman : MonoBehaviour
{
    private Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        StartCoroutine(swing());
    }

    //анимация раскачивания в меню
    IEnumerator swing()
    {
        yield return new WaitForSeconds(2.2f);

        float t = 0f;
        while(t < 1f)
        {
            t += Time.deltaTime;
            rb.AddTorque(-11);
            yield return new WaitForEndOfFrame();
        }
    }
}
