// Stand-in for the engine (Unity), written for this project: not the real engine.
namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

		public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y + z * z); } }

		public Vector3 normalized { get { return magnitude > 0 ? this * (1 / magnitude) : zero; } }

		public static Vector3 operator + (Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator - (Vector3 a, Vector3 b){ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 operator * (Vector3 a, float d){ return new Vector3(a.x * d, a.y * d, a.z * d); }

		/// <summary>A critically damped spring toward target over Time.deltaTime; settles in about smoothTime.</summary>
		public static Vector3 SmoothDamp (Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime){
			// Unlike Unity's SmoothDamp, this has no maxSpeed limit and no check that stops it
			// overshooting the target.
			var omega = 2 / smoothTime;
			var step = omega * Time.deltaTime;
			var decay = 1 / (1 + step + 0.48f * step * step + 0.235f * step * step * step);
			var change = current - target;
			var temp = (currentVelocity + change * omega) * Time.deltaTime;
			currentVelocity = (currentVelocity - temp * omega) * decay;
			return target + (change + temp) * decay;
		}
	}
}
