/*
 * Destroys this coin object when it collides with anything tagged Player.
 */
using UnityEngine;

[System.Serializable]
public class CoinPickup : MonoBehaviour
{
	public virtual void  OnCollisionEnter ( Collision other  ){
		if(other.gameObject.tag == "Player"){
			Destroy(gameObject); 
		}
	}
	
	public virtual void  Start (){
	}
	
	public virtual void  Update (){
	}
	
	public virtual void  Main (){
	}
}
