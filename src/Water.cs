/*
 * Plays its AudioSource when an object named "root_spine" enters its trigger.
 */
using UnityEngine;

public class Water : MonoBehaviour
{
    private AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.name == "root_spine")
        {
            audioSource.Play();
        }
    }
}
