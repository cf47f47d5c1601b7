/*
 * Glides this object toward focusObject's position every frame; UpdateFocus and UpdateFocusVector
 * move that target rather than the object itself.
 */
using UnityEngine;

[System.Serializable]
public class MoveCamera : MonoBehaviour
{
	public GameObject focusObject;
	public float damp = 0.1f;
	public Vector3 velocity = Vector3.zero;
	
	public virtual void  UpdateFocus ( GameObject newPoint  ){
		focusObject.transform.position = newPoint.transform.position;
	}
	
	public virtual void  UpdateFocusVector ( Vector3 newPoint  ){
		focusObject.transform.position = newPoint;
	}
	
	public virtual void  Awake (){
	}
	
	public virtual void  Start (){
		
	}
	
	public virtual void  Update (){
		// velocity carries SmoothDamp's state between frames, and damp is roughly the number of
		// seconds taken to arrive.
		transform.position = Vector3.SmoothDamp(transform.position, focusObject.transform.position, ref velocity, damp);
	}
	
	public virtual void  FixedUpdate (){
	}
	
	public virtual void  Main (){
	}
}
