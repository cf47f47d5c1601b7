/*
 * Slides a game board along x each physics step at a speed that ramps up while a tap is held and
 * eases back otherwise. TapStart and TapEnd set the flag that FixedUpdate reads, and StartRound
 * and EndRound switch movement on and off. Each step also fades a speed meter and may forward the
 * speed for audio pitch.
 */
using UnityEngine;

[System.Serializable]
public class BoardControl : MonoBehaviour
{
	
	public GameObject gameBoard;
	public GameObject mainCam;
	public GameObject lumbergh;
	/// <summary>
	/// True moves the board toward negative x, false toward positive x.
	/// </summary>
	public bool isSplitscreen = true;
	public bool accelerate;
	public bool playing;
	public float baseSpeed = 0.013f;
	public float maxSpeed = 0.03f;
	public float currentSpeed;
	public GameObject speedMeter;
	
	/// <summary>
	/// Reads the first six characters as RR GG BB hex pairs; shorter strings or non-hex digits
	/// throw.
	/// </summary>
	public virtual Color HexToColor ( string hex , int alpha  ){
		byte r = System.Byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
		byte g = System.Byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
		byte b = System.Byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
		return new Color32(r, g, b, (byte)alpha);
	}
	
	public virtual void  StartRound (){
		playing = true;
		currentSpeed = 0;
	}
	
	public virtual void  EndRound (){
		playing = false;
	}
	
	public virtual void  TapStart (){
		accelerate = true;
	}
	
	public virtual void  TapEnd (){
		accelerate = false;
	}
	
	public virtual void  UpdatePitch (){
		var newPitch = 0.0f;
		
		if(currentSpeed < 0.005f){ newPitch = 0.01f; }
		else if(currentSpeed < 0.001f){ newPitch = 0.02f; }
		else if(currentSpeed < 0.0015f){ newPitch = 0.03f; }
		else if(currentSpeed < 0.002f){ newPitch = 0.04f; }
		else if(currentSpeed < 0.0025f){ newPitch = 0.05f; }
		else if(currentSpeed < 0.003f){ newPitch = 0.06f; }
		else if(currentSpeed < 0.0035f){ newPitch = 0.07f; }
		else if(currentSpeed < 0.004f){ newPitch = 0.08f; }
		else if(currentSpeed < 0.0045f){ newPitch = 0.09f; }
		else if(currentSpeed < 0.005f){ newPitch = 0.1f; }
		else if(currentSpeed < 0.0055f){ newPitch = 0.11f; }
		else if(currentSpeed < 0.006f){ newPitch = 0.12f; }
		else if(currentSpeed < 0.0065f){ newPitch = 0.13f; }
		else if(currentSpeed < 0.007f){ newPitch = 0.14f; }
		else if(currentSpeed < 0.0075f){ newPitch = 0.15f; }
		else if(currentSpeed < 0.008f){ newPitch = 0.16f; }
		else if(currentSpeed < 0.0085f){ newPitch = 0.17f; }
		else if(currentSpeed < 0.009f){ newPitch = 0.18f; }
		else if(currentSpeed < 0.01f){ newPitch = 0.19f; }
		else if(currentSpeed < 0.0015f){ newPitch = 0.2f; }
		
		// Calls SetAudioPitch on the components of the object found in Start, passing the raw
		// speed.
		lumbergh.SendMessage("SetAudioPitch", currentSpeed);
	}
	
	public virtual void  Start (){
		lumbergh = GameObject.Find("Lumbergh");
	}
	
	public virtual void  FixedUpdate (){
		// From 0, holding adds 0.001 per step until baseSpeed and 0.0009 after that, so the speed
		// can pass maxSpeed by one increment; released above base, it loses 0.0008 per step.
		if(currentSpeed < baseSpeed){ currentSpeed += 0.0001f; }
		if(accelerate == true){ if(currentSpeed < maxSpeed){ currentSpeed += 0.0009f; } }else{ if(currentSpeed > baseSpeed){ currentSpeed -= 0.0008f; } }
		if(playing == true){
			if(isSplitscreen == true){
				var boardPos = gameBoard.transform.position;
				boardPos.x = gameBoard.transform.position.x - currentSpeed;
				gameBoard.transform.position = boardPos;
			}else{
				var boardPos = gameBoard.transform.position;
				boardPos.x = gameBoard.transform.position.x + currentSpeed;
				gameBoard.transform.position = boardPos;
			}
		}
		// After a round the board keeps coasting: below base the net change is minus 0.0005 per
		// step, and the clamp at 0 keeps it from reversing.
		if(playing != true && currentSpeed > 0){ 
			currentSpeed -= 0.0006f; 
			if(currentSpeed < 0){ currentSpeed = 0; }
			if(isSplitscreen == true){
				var boardPos = gameBoard.transform.position;
				boardPos.x = gameBoard.transform.position.x - currentSpeed;
				gameBoard.transform.position = boardPos;
			}else{
				var boardPos = gameBoard.transform.position;
				boardPos.x = gameBoard.transform.position.x + currentSpeed;
				gameBoard.transform.position = boardPos;
			}
		}
		
		// Speed 0.013 gives 15.6 minus 8, truncated to alpha 7; 0.03 gives 28; results are held
		// between 0 and 120.
		var meterAlpha = (int) (currentSpeed * 1200 - 8);
		if(meterAlpha < 0){ meterAlpha = 0;}
		else if(meterAlpha > 120){ meterAlpha = 120; }
		
		speedMeter.GetComponent<SpriteRenderer>().color = HexToColor("ffffff", meterAlpha);
		// Only the object named PlayTapCapture1 forwards speed, so other instances send nothing.
		if(gameObject.name == "PlayTapCapture1"){ UpdatePitch(); }
	}
	
	public virtual void  Update (){
	}
	
	public virtual void  Main (){
	}
}
