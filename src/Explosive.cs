/*
 * Pushes every rigidbody whose collider overlaps a sphere of the given radius around this object,
 * once, on Start; the constructor values are only defaults that serialized Inspector values
 * replace.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Explosive : MonoBehaviour
{
	public bool canExplode;
	public bool hasSoundEffect;
	public float radius;
	public float power;
	public float explosiveOffset;
	
	public Explosive()
	{
		canExplode = true;
		hasSoundEffect = true;
		radius = 5f;
		power = 50f;
		explosiveOffset = 3f;
	}
	
	public virtual void Explode()
	{
		print("cliked explosive");
		Vector3 center = transform.position;
		Collider[] hitColliders = Physics.OverlapSphere(center, radius);
		for (int i = 0; i < hitColliders.Length; i++)
		{
			Collider hit = hitColliders[i];
			if (!hit)
			{
				continue;
			}
			if (hit.GetComponent<Rigidbody>())
			{
				// explosiveOffset is passed as the upwards modifier, which lowers the force's
				// origin so that bodies are thrown upward as well as outward.
				hit.GetComponent<Rigidbody>().AddExplosionForce(power, center, radius, explosiveOffset);
			}
		}
	}
	
	public virtual void Awake()
	{
	}
	
	public virtual void Start()
	{
		Explode();
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void FixedUpdate()
	{
	}
	
	public virtual void Main()
	{
	}
}
