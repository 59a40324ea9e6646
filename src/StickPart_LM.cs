/*
 * Sends both collisions and trigger entries to Game_LM.main.HandlePartCollision with this object
 * and the other object, so both kinds of contact share one handler.
 */
using UnityEngine;

public class StickPart_LM : MonoBehaviour
{
    public LayerMask airMask;
    private Collider2D col;

    void Start()
    {
        col = GetComponent<Collider2D>();   
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        Game_LM.main.HandlePartCollision(gameObject, col.gameObject);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        Game_LM.main.HandlePartCollision(gameObject, col.gameObject);
    }
}
