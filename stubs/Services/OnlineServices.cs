// Stand-in for the advert and leaderboard services, written for this project: it shows and posts nothing.
using UnityEngine;

[System.Serializable]
public class OnlineServices : MonoBehaviour
{
	public virtual void  EndRoundAdvert (){
		print("advert shown");
		SendMessage("VideoInterstertialFinished");
	}
	
	public virtual void  SetPlayScore ( int score  ){
		print("score posted: " + score);
	}
	
	/// <summary>
	/// The video button: a rewarded video that runs to its end.
	/// </summary>
	public virtual void  ShowRewardedVideo (){
		print("rewarded video shown");
		SendMessage("VideoFinished");
	}
}
