// Stand-in for the engine (Unity), written for this project: not the real engine.
namespace UnityEngine
{
	/// <summary>No physics is simulated: a push only changes velocity.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;

		/// <summary>Pushes the body away from a point upwardsModifier below position, falling off to nothing at radius.</summary>
		public void  AddExplosionForce (float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier){
			var distance = (transform.position - explosionPosition).magnitude;
			if(distance >= explosionRadius){ return; }
			var away = transform.position - (explosionPosition - new Vector3(0, upwardsModifier, 0));
			velocity = velocity + away.normalized * (explosionForce * (1 - distance / explosionRadius));
		}
	}
}
