/*
 * A component with a single empty Main method; it does no work.
 */
using UnityEngine;

[System.Serializable]
public class TestSciptJSGC : MonoBehaviour
{
	public virtual void  Main (){
		
	}
}
