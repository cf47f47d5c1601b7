// Stand-in for the engine (Unity), written for this project: not the real engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Position only: no rotation or scale.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Vector3 local;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		internal Transform (GameObject owner){
			gameObject = owner;
		}

		public Vector3 position {
			get { return parentTransform != null ? parentTransform.position + local : local; }
			set { local = parentTransform != null ? value - parentTransform.position : value; }
		}

		/// <summary>Setting it keeps the world position; an object with a parent is no root of the scene.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				var world = position;
				if(parentTransform != null){ parentTransform.children.Remove(this); }else{ Engine.roots.Remove(gameObject); }
				parentTransform = value;
				if(value != null){ value.children.Add(this); }else{ Engine.roots.Add(gameObject); }
				position = world;
			}
		}

		/// <summary>A direct child of that name.</summary>
		public Transform Find (string name){
			return children.Find(child => child.gameObject.name == name);
		}

		public IEnumerator GetEnumerator (){
			return children.ToArray().GetEnumerator();
		}
	}
}
