/*
 * Returns its object to the world origin on StartRound; its other handlers are empty.
 */
using UnityEngine;

[System.Serializable]
public class GameBoard : MonoBehaviour
{
	public virtual void  StartRound (){
		transform.position = Vector3.zero;
	}
	
	public virtual void  EndRound (){
	}
	
	public virtual void  Start (){
	}
	
	public virtual void  FixedUpdate (){
	}
	
	public virtual void  Main (){
	}
}
