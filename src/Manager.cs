/*
 * Runs each round of the game: it spawns track blocks ahead of the furthest player, keeps the
 * score, high score and coin balance in PlayerPrefs, and switches panels by moving a camera focus
 * object. Start loads the saved player model. StartRound clears old blocks, resets positions and
 * notifies the objects in notify, FixedUpdate calls PlaceBlock whenever the distance travelled
 * passes blockPosition, and EndRound shows the scores, the video button and adverts.
 */
using UnityEngine;
using System.Collections;
using System.Net;
using System.IO;

[System.Serializable]
public partial class Manager : MonoBehaviour
{
	
	public GameObject playerParent;
	public GameObject player2Parent;
	public GameObject[] playerModels;
	public GameObject playerObject;
	public GameObject player2Object;
	public GameObject defaultPlayer;
	public GameObject defaultPlayer2;
	public GameObject selectedPlayer;
	public GameObject coin;
	public GameObject playerPreview;
	
	public Material[] unlitMaterial;
	
	public GameObject scoreText;
	public GameObject scoreTextGO;
	public GameObject scoreTextPlayer1;
	public GameObject scoreTextGOPlayer1;
	public GameObject scoreTextPlayer2;
	public GameObject scoreTextGOPlayer2;
	public GameObject highScoreTextGO;
	public GameObject highScoreTextFP;
	public GameObject coinsText;
	public GameObject coinsTextGO;
	public GameObject coinsTextBC;
	public GameObject continuePanel;
	
	public GameObject board;
	public GameObject[] notify;
	public GameObject[] blocks;
	public GameObject[] startingBlocks;
	public GameObject easyBlock;
	public GameObject blocksParent;
	public GameObject helperText;
	
	public GameObject mainCam;
	public GameObject mainCam2;
	public GameObject focusObject;
	public GameObject playPanel;
	public GameObject gameOverPanel;
	public GameObject mainMenuPanel;
	public GameObject videoButton;
	public GameObject networkNotice;
	
	public GameObject player1;
	public GameObject player2;
	
	/// <summary>
	/// Count of blocks placed this round; single-player mode also uses it as the score and the high
	/// score.
	/// </summary>
	public int blockPosition;
	public int playCount;
	public int videoCount;
	
	public int continueCost = 50;
	
	public string connectionTestUrl = "http://www.google.com";
	public float connectionCheckDelay = 60;
	public float lastConnectionCheck;
	
	public bool playing;
	public bool isSplitscreen;
	public bool isTV;
	
	/// <summary>
	/// Opens a read stream to connectionTestUrl and reports whether that succeeded; the call blocks
	/// until the request completes or fails, and any exception counts as offline.
	/// </summary>
	public virtual bool  ConTest (){
		WebClient client = null; Stream stream = null;
		try
		{    client = new WebClient();
		   	stream = client.OpenRead(connectionTestUrl);
		   return true;
		}
		catch( System.Exception)
		{   return false;
		}
		finally
		{
		   if( client != null ) client.Dispose();
		   if( stream != null ) stream.Dispose();
		}
	}
	
	public virtual void  CheckConnection (){
		if(isSplitscreen == false){
			if(ConTest()){
				videoButton.SetActive(true);
				networkNotice.SetActive(false);
			}else{
				videoButton.SetActive(false);
				networkNotice.SetActive(true);
			}
		}
	}
	
	public virtual void  ShowContinuePanel (){
		// A zero time scale halts physics steps and scaled waits, so block expiry timers stop
		// while the panel is open.
		Time.timeScale = 0;
		continuePanel.SetActive(true);	
	}
	
	public virtual void  ResumePlay (){
		board.BroadcastMessage("SetInvincible");
		continuePanel.SetActive(false);
		UpdateCoins(continueCost);
		Time.timeScale = 1;
		
	}
	
	public virtual void  DontContinue (){
		continuePanel.SetActive(false);
		Time.timeScale = 1;
		board.BroadcastMessage("SetNoContinue");	
	}
	
	public virtual void  SetCoins (){
		coinsText.GetComponent<TextMesh>().text = PlayerPrefs.GetInt("Coins").ToString();
		coinsTextGO.GetComponent<TextMesh>().text = PlayerPrefs.GetInt("Coins").ToString();
		
		if(isSplitscreen == false){
			coinsTextBC.GetComponent<TextMesh>().text = PlayerPrefs.GetInt("Coins").ToString();
		}
	}
	
	public virtual void  AddCoin (){
		// The first coin ever earned creates the Coins key.
		if(PlayerPrefs.HasKey("Coins")){
			PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 1);
		}else{
			PlayerPrefs.SetInt("Coins", 1);
		}
		SetCoins();
	}
	
	
	public virtual void  AddCoins ( int count  ){
		if(PlayerPrefs.HasKey("Coins")){
			PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + count);
		}else{
			PlayerPrefs.SetInt("Coins", count);
		}
		SetCoins();
	}
	
	public virtual void  UpdateCoins ( int cost  ){
		// There is no balance check: GetInt returns 0 for a missing key, so a charge can push the
		// stored count below zero.
		PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - cost);
		SetCoins();
	}
	
	public virtual void  VideoFinished (){
		videoCount++;
		videoButton.SetActive(false);
		AddCoins(25);
	}
	
	public virtual void  VideoInterstertialFinished (){
		AddCoins(25);
	}
	
	public virtual void  SetScore (){
		if(isSplitscreen == true){
			// Split-screen scores are each player's distance from x 0, truncated, so x -12.7 shows
			// 12.
			var p1Score = (int) Mathf.Abs(player1.transform.position.x);
			var p2Score = (int) Mathf.Abs(player2.transform.position.x);
		
			scoreTextPlayer1.GetComponent<TextMesh>().text = p1Score.ToString();
			scoreTextGOPlayer1.GetComponent<TextMesh>().text = p1Score.ToString();
			scoreTextPlayer2.GetComponent<TextMesh>().text = p2Score.ToString();
			scoreTextGOPlayer2.GetComponent<TextMesh>().text = p2Score.ToString();
		}else{
			scoreText.GetComponent<TextMesh>().text = blockPosition.ToString();
			scoreTextGO.GetComponent<TextMesh>().text = blockPosition.ToString();
		}
	}
	
	public virtual void  SetHighScore (){
		if(PlayerPrefs.HasKey("HighScore")){
			// A stored score above this round's is only displayed; an equal or higher round score
			// is displayed and saved.
			if(PlayerPrefs.GetInt("HighScore") > blockPosition){
				highScoreTextGO.GetComponent<TextMesh>().text = PlayerPrefs.GetInt("HighScore").ToString();
				if(isSplitscreen==false){
					highScoreTextFP.GetComponent<TextMesh>().text = PlayerPrefs.GetInt("HighScore").ToString();
					
				}
			}else{
				highScoreTextGO.GetComponent<TextMesh>().text = blockPosition.ToString();
				if(isSplitscreen==false){
					highScoreTextFP.GetComponent<TextMesh>().text = blockPosition.ToString();
				}
				PlayerPrefs.SetInt("HighScore", blockPosition);
			}
		}else{
			highScoreTextGO.GetComponent<TextMesh>().text = blockPosition.ToString();
			PlayerPrefs.SetInt("HighScore", blockPosition);
		}
	}
	
	public virtual void  SetPlayer ( GameObject newObject  ){
		foreach(Transform obj in playerParent.transform){   
		    // Destroy is deferred to the end of the frame, so the layer loop below still visits
		    // the old children as well as the new one.
		    Destroy(obj.gameObject);
		}
		playerObject = (GameObject)Instantiate(newObject, playerParent.transform.position, Quaternion.identity);
		playerObject.transform.parent = playerParent.transform;
		
		foreach(Transform child1 in playerParent.transform){
			// Only children and grandchildren get layer 13; deeper descendants keep the layer from
			// their prefab.
			child1.gameObject.layer = 13;
			foreach(Transform child2 in child1.gameObject.transform){
				child2.gameObject.layer = 13;
			}
		}
		
		if(isSplitscreen==true){
			foreach(Transform obj in player2Parent.transform){   
		    	Destroy(obj.gameObject);
			}
			// Player two always gets defaultPlayer2, whatever model is selected, and goes on layer
			// 14.
			player2Object = (GameObject)Instantiate(defaultPlayer2, player2Parent.transform.position, Quaternion.identity);
			player2Object.transform.parent = player2Parent.transform;
			
			foreach(Transform child1 in player2Parent.transform){
				child1.gameObject.layer = 14;
				foreach(Transform child2 in child1.gameObject.transform){
					child2.gameObject.layer = 14;
				}
			}
		}
	}
	
	public virtual void  SetPreview ( GameObject newObject  ){
		foreach(Transform obj in playerPreview.transform){   
		    Destroy(obj.gameObject);
		}
		var previewObject = (GameObject)Instantiate(newObject, playerPreview.transform.position, Quaternion.identity);
		previewObject.transform.parent = playerPreview.transform;
	}
	
	public virtual void  SetPlayerModel ( int modelNumber  ){
		// modelNumber must be a valid playerModels index; the choice is saved so that Start can
		// restore it.
		selectedPlayer = playerModels[modelNumber];
		SetPreview(selectedPlayer);
		
		PlayerPrefs.SetInt("PlayerModel", modelNumber);
		SetCoins();
	}
	
	public virtual void  PlaceBlock (){
		SetScore();
		
		GameObject instBlock = null;
		var whichBlock = Random.Range(0,blocks.Length);
		float playerPos = transform.position.x;
		if(isSplitscreen == true){
			if(player1.transform.position.x > player2.transform.position.x){
				playerPos = player1.transform.position.x;
			}else{
				playerPos = player2.transform.position.x;
			}
		}
		playerPos = Mathf.Abs(playerPos);
		
		GameObject blockToSpawn = null;
		
		// Even positions below 35 use easyBlock, so blocks 0, 2 and so on up to 34 are easy and
		// the rest are random.
		if((blockPosition % 2) == 0 && blockPosition < 35){
			blockToSpawn = easyBlock;
		}else{
			blockToSpawn = blocks[whichBlock];
		}
		
		if(isSplitscreen==true){
		    // Blocks sit one unit apart from x -9 toward negative x: block 0 at -9, block 5 at
		    // -14.
		    instBlock = (GameObject)Instantiate(blockToSpawn, new Vector3(Mathf.Round(-blockPosition-9), 0, board.transform.position.z), Quaternion.identity);
		}else{
		    // Single player shifts that sequence by the absolute x of this Manager's own object.
		    instBlock = (GameObject)Instantiate(blockToSpawn, new Vector3(Mathf.Round(playerPos-blockPosition-9), 0, board.transform.position.z), Quaternion.identity);
		}
		
		instBlock.transform.parent = blocksParent.transform;
		if(isSplitscreen == false){
			var coinSpawn = instBlock.transform.Find("CoinSpawn");   
			// Integer Random.Range(0, 11) yields 0 to 10, so only 9 or 10 passes: a 2 in 11 chance
			// per block that has a CoinSpawn child.
			if(coinSpawn && Random.Range(0, 11) > 8){
				var newCoin = (GameObject)Instantiate(coin, coinSpawn.position, Quaternion.identity);
				newCoin.transform.parent = instBlock.transform;
			}
		}
		
		StartCoroutine(ExpireBlock(instBlock));
		blockPosition++;
	}
	
	public virtual IEnumerator  ExpireBlock ( GameObject expireThis  ){
		// Waits 20 seconds of scaled time, then removes the block only if a round is still
		// running; StartRound clears whatever is left.
		yield return new WaitForSeconds(20);
		if(playing==true){
			Destroy(expireThis);
		}
	}
	
	public virtual void  SendRoundNotification ( string call  ){
		for(var x = 0; x < notify.Length; x++){
			// SendMessage with default options logs an error if a notify object has no matching
			// method.
			notify[x].SendMessage(call);
		}
	}
	
	public virtual void  StartRound (){
		playing = true;
		playCount++;
		if(helperText){
			helperText.SetActive(true);
		}
		focusObject.transform.position = playPanel.transform.position;
		foreach(Transform child in blocksParent.transform){
			Destroy(child.gameObject);
		}
		
		if(isSplitscreen==true){
			var p1Pos = player1.transform.position;
			p1Pos.x = 0;
			player1.transform.position = p1Pos;
			var p2Pos = player2.transform.position;
			p2Pos.x = 0;
			player2.transform.position = p2Pos;
			blockPosition = 0;
		}else{
			// In single player, blockPosition resets only when the board has moved off x 0.
			if(board.transform.position.x != 0){
				var boardPos = board.transform.position;
				boardPos.x = 0;
				board.transform.position = boardPos;
				blockPosition = 0;
			}
		}
		
		if(selectedPlayer){
			SetPlayer(selectedPlayer);
		}else{
			SetPlayer(defaultPlayer);
		}
		
		SetCoins();
		SendRoundNotification("StartRound");
	}
	
	public virtual void  EndRound (){
		playing = false;
		mainCam.SendMessage("PlaySoundString", "impact");
		GetComponent<AudioSource>().volume = 0.5f;
		BroadcastMessage("SetPlayScore", blockPosition);
		// With no videos watched the button always shows; after one video it shows from round 10,
		// and after two from round 19.
		if(playCount == 0 || playCount > (videoCount * 9)){
			videoButton.SetActive(true);
		}else{
			videoButton.SetActive(false);
		}
		SetScore();
		SetHighScore();
		SetCoins();
		focusObject.transform.position = gameOverPanel.transform.position;
		SendRoundNotification("EndRound");
		
		// Adverts are requested on rounds 3, 6, 9 and so on, as counted by StartRound.
		if(playCount % 3==0){
			print("trying advert");
			BroadcastMessage("EndRoundAdvert");
		}
		
	}
	
	public virtual void  isAtv ( bool tv  ){
	}
	
	public virtual void  Awake (){
		RenderSettings.fog = true;
	}
	
	public virtual void  Start (){
		if(PlayerPrefs.HasKey("PlayerModel")){
			// The saved index is used directly, so it must still fit within playerModels.
			SetPlayer(playerModels[PlayerPrefs.GetInt("PlayerModel")]);
			selectedPlayer = playerModels[PlayerPrefs.GetInt("PlayerModel")];
			SetPreview(selectedPlayer);
		}else{
			SetPlayer(defaultPlayer);
		}
		playCount = 0;
		videoCount = 0;
		// If no high score is stored yet, this saves the current blockPosition, normally 0.
		SetHighScore();
	}
	
	public virtual void  FixedUpdate (){
		if(board || isSplitscreen==true){
			// Distance is the board's x, or in split screen the larger absolute x of the two
			// players.
			var playerPos  = board.transform.position.x;
			if(isSplitscreen==true){
				if(Mathf.Abs(player1.transform.position.x) > Mathf.Abs(player2.transform.position.x)){
					playerPos = player1.transform.position.x;
				}else{
					playerPos = player2.transform.position.x;
				}
				playerPos = Mathf.Abs(playerPos);
			}
			// At most one block is placed per step: with distance 3.4 and blockPosition 3, block 3
			// is placed and blockPosition becomes 4.
			if(Mathf.Abs(playerPos) > blockPosition){
		
				PlaceBlock();
			}
			// The helper text hides once six blocks have been placed.
			if(blockPosition == 6 && helperText){
				helperText.SetActive(false);
			}
		}
	}
	
	public virtual void  Main (){
	}
}
