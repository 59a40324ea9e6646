/*
 * Forwards each collision of a body part to Game.main with the part's object; when a joint breaks
 * on the part named "r_arm2", it calls Grab(false).
 */
using UnityEngine;

public class StickPart : MonoBehaviour
{
    public LayerMask airMask;
    private Collider2D col;

    void Start()
    {
        col = GetComponent<Collider2D>();   
    }

    //для обработки столкновений
    void OnCollisionEnter2D(Collision2D col)
    {
        Game.main.HandlePartCollision(gameObject, col);
    }

    //для отвязки конечности
    void OnJointBreak2D(Joint2D joint)
    {
        if(gameObject.name == "r_arm2")
            Game.main.Grab(false);
    }
}
