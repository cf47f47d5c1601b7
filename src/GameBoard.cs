using UnityEngine;

[System.Serializable]
public class GameBoard : MonoBehaviour
{
	public virtual void  StartRound (){
		// All three axes go back to the world origin at round start.
		transform.gameObject.transform.position = new Vector3 (0, 0, 0);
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
