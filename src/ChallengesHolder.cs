/*
 * Holds the challenge list and exposes the last awakened instance through main.
 */
using UnityEngine;

public class ChallengesHolder : MonoBehaviour
{
    public Challenge[] challenges;
    public static ChallengesHolder main;

    void Awake()
    {
        main = this;
    }
}
