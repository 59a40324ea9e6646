/*
 * Fires once on the first Game.OnJump event: shows the explosion, pushes the cannon body left,
 * plays the shot, and hides the explosion two seconds later.
 */
using UnityEngine;
using System.Collections;

public class Cannon : MonoBehaviour 
{

	public GameObject explosion;
	public Rigidbody2D cannonBody;
	public AudioSource sound;
	public AudioClip shot;
	bool waitingToShoot;
	bool shooted;
	// Use this for initialization
	void Start ()
	{
		Game.OnJump += Fire;
	}
	
    public void Fire()
	{
		if(!shooted)
		{
			if( explosion )
			{
				explosion.SetActive(true);
			}
			cannonBody.AddForce(- Vector2.right*3000f);
			sound.PlayOneShot(shot);
			// Later jump events then do nothing.
			shooted = true;

			StartCoroutine(offExplosion());

		}
	}
	IEnumerator offExplosion()
	{
		yield return new WaitForSeconds(2f);
		if( explosion )
			explosion.SetActive(false);
	}
	void OnDestroy ()
	{
		// Unsubscribes so the static event no longer calls into a destroyed cannon.
		Game.OnJump -= Fire;
	}
}
