using UnityEngine;

[System.Serializable]
public class Player : MonoBehaviour
{
	public GameObject manager;
	public bool invincible;
	
	public virtual void  OnCollisionEnter ( Collision other  ){
		if(other.gameObject.tag == "Coin"){
			manager.SendMessage("AddCoin");
		}else if(other.gameObject.tag == "Block" && invincible == false){
			manager.SendMessage("ShowContinuePanel");
		}
	}
	
	/// <summary>
	/// Sent through the board when the player pays to continue; a new round's player starts without it.
	/// </summary>
	public virtual void  SetInvincible (){
		invincible = true;
	}
	
	public virtual void  SetNoContinue (){
		manager.SendMessage("EndRound");
	}
	
	public virtual void  Start (){
		manager = GameObject.Find("Manager");
	}
}
