/*
 * Projectile that spawns an explosion with a random Z rotation and destroys itself when it hits an
 * "Enemy" or "Player" collider. Players also receive a CheckForDamage message carrying its tag and
 * transform.
 */
using System;
using UnityEngine;

public class Rocket : MonoBehaviour
{
    public GameObject explosion;

    void Start()
    {
    }

    void OnExplode()
    {
        Quaternion randomRotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0f, 360f));
        if (explosion != null)
            Instantiate(explosion, transform.position, randomRotation);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
		if(col.tag == "Enemy"){
			OnExplode();
			Destroy(gameObject);
		}
		else if (col.gameObject.tag == "Player")
        {
            OnExplode();
            col.gameObject.SendMessage("CheckForDamage", new HitInfo(gameObject.tag,transform));
            Destroy(gameObject);
        }
    }
}
