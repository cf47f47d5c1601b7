/*
 * A component with a single empty Main method; it does no work.
 */
using UnityEngine;

[System.Serializable]
public class ScaleSize : MonoBehaviour
{
	public virtual void  Main (){
		
	}
}
