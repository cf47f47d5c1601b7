using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the engine's part: builds the scene that it would load from the real scripts, and delivers the
/// player's touches and the contacts between objects, one command a line.
/// </summary>
public class GameScene
{
	/// <summary>
	/// Handles to the built objects, kept for Command, Status and the tests.
	/// </summary>
	public Manager manager;
	/// <summary>
	/// One BoardControl per board; Command maps a typed number n to taps[n - 1], so index 0 is
	/// player 1.
	/// </summary>
	public BoardControl[] taps;
	public Jukebox jukebox;
	public MoveCamera cam;
	public OnlineServices services;
	
	public GameScene ( bool split  ){
		// Clears roots, coroutines and the awake and start sets, and sets the clock to 0, so the
		// one frame at the end puts Status at t=0.02.
		Engine.Reset();
		Application.loadedLevelName = split ? "split" : "main";
		var managerObject = new GameObject("Manager");
		// A script added to a live root wakes at once, so Manager's Awake, if it has one, runs
		// before any field below is set; Start waits for Engine.Run(1), by which time all are set.
		manager = managerObject.AddComponent<Manager>();
		managerObject.AddComponent<AudioSource>();
		services = managerObject.AddComponent<OnlineServices>();
		manager.isSplitscreen = split;
		// Prefabs are not scene roots, so their scripts neither wake nor run until Instantiate
		// copies them in.
		manager.playerModels = new[]{ Model("Runner"), Model("Robot") };
		manager.defaultPlayer = manager.playerModels[0];
		manager.defaultPlayer2 = manager.playerModels[1];
		manager.coin = Engine.Prefab("Coin");
		manager.coin.tag = "Coin";
		manager.coin.AddComponent<CoinPickup>();
		manager.coin.AddComponent<Collider>();
		// Only EasyBlock and Crate get a CoinSpawn child; blocks[2], the barrel, alone is made
		// explosive and given a Rigidbody.
		manager.easyBlock = Block("EasyBlock", true);
		manager.blocks = new[]{ Block("Crate", true), Block("Wall", false), Block("Barrel", false) };
		manager.blocks[2].AddComponent<Explosive>();
		manager.blocks[2].AddComponent<Rigidbody>();
		
		manager.board = new GameObject("Board");
		manager.board.AddComponent<GameBoard>();
		if(split){
			// Each split board's tap target is the player object itself, so its BoardControl gets
			// isSplitscreen true.
			manager.player1 = Child("Player1", manager.board, 0);
			manager.player2 = Child("Player2", manager.board, 0);
			manager.player2.transform.position = new Vector3(0, 0, 10);
			manager.playerParent = Child("PlayerParent", manager.player1, 0);
			manager.player2Parent = Child("Player2Parent", manager.player2, 0);
			taps = new[]{ Tap("PlayTapCapture1", manager.player1), Tap("PlayTapCapture2", manager.player2) };
		}else{
			manager.playerParent = Child("PlayerParent", manager.board, 0);
			taps = new[]{ Tap("PlayTapCapture1", manager.board) };
		}
		// The tap targets' objects, followed by the board.
		manager.notify = taps.Select(tap => tap.gameObject).Append(manager.board).ToArray();
		
		manager.blocksParent = new GameObject("Blocks");
		// Panels sit at different x positions (-20, 0, 20), and the tests compare the focus
		// object's x against them.
		manager.playerPreview = Child("PlayerPreview", null, -20);
		manager.mainMenuPanel = Child("MainMenuPanel", null, -20);
		manager.playPanel = Child("PlayPanel", null, 0);
		manager.gameOverPanel = Child("GameOverPanel", null, 20);
		manager.continuePanel = Child("ContinuePanel", null, 20);
		// Hidden until a crash shows it; Command refuses continue and decline while it is hidden.
		manager.continuePanel.SetActive(false);
		manager.focusObject = Child("FocusObject", null, -20);
		manager.helperText = new GameObject("HelperText");
		manager.videoButton = new GameObject("VideoButton");
		manager.networkNotice = new GameObject("NetworkNotice");
		manager.scoreText = Text("ScoreText");
		manager.scoreTextGO = Text("ScoreTextGO");
		manager.scoreTextPlayer1 = Text("ScoreTextPlayer1");
		manager.scoreTextGOPlayer1 = Text("ScoreTextGOPlayer1");
		manager.scoreTextPlayer2 = Text("ScoreTextPlayer2");
		manager.scoreTextGOPlayer2 = Text("ScoreTextGOPlayer2");
		manager.highScoreTextGO = Text("HighScoreTextGO");
		manager.highScoreTextFP = Text("HighScoreTextFP");
		manager.coinsText = Text("CoinsText");
		manager.coinsTextGO = Text("CoinsTextGO");
		manager.coinsTextBC = Text("CoinsTextBC");
		
		jukebox = new GameObject("Lumbergh").AddComponent<Jukebox>();
		// Lengths are seconds of game time; the stub AudioSource reports playing only for that
		// long after Play, e.g. menu for 30 s, which is 1500 frames.
		jukebox.menuMusic = Clip("menu", 30);
		jukebox.levelMusic = Clip("level1", 20);
		jukebox.levelMusic2 = Clip("level2", 25);
		
		manager.mainCam = Child("Main Camera", null, -20);
		cam = manager.mainCam.AddComponent<MoveCamera>();
		cam.focusObject = manager.focusObject;
		// SoundEffects requires an AudioSource, so AddComponent adds one first, and that is the
		// source the impact clip plays on.
		manager.mainCam.AddComponent<SoundEffects>().sounds = new[]{ Clip("impact", 1) };
		if(split){
			manager.mainCam2 = Child("Camera 2", null, -20);
		}
		// One frame: Awake for any script not yet woken, then Start, FixedUpdate and Update.
		Engine.Run(1);
	}
	
	static GameObject Child ( string name, GameObject parent, float x  ){
		var obj = new GameObject(name);
		// The Object bool conversion is false for null and for destroyed objects, so either case
		// leaves the new object a root.
		if(parent){
			obj.transform.parent = parent.transform;
		}
		// Set after parenting, so x is a world position.
		obj.transform.position = new Vector3(x, 0, 0);
		return obj;
	}
	
	static GameObject Text ( string name  ){
		var obj = new GameObject(name);
		obj.AddComponent<TextMesh>();
		return obj;
	}
	
	static AudioClip Clip ( string name, float length  ){
		return new AudioClip{ name = name, length = length };
	}
	
	static GameObject Model ( string name  ){
		var model = Engine.Prefab(name);
		model.tag = "Player";
		model.AddComponent<Player>();
		model.AddComponent<Collider>();
		model.AddComponent<Rigidbody>();
		Child("Body", model, 0);
		return model;
	}
	
	static GameObject Block ( string name, bool coinSpawn  ){
		var block = Engine.Prefab(name);
		block.tag = "Block";
		block.AddComponent<Collider>();
		if(coinSpawn){
			// The block prefab sits at the origin, so the spawn point's world y of 1 is also its
			// offset from the block.
			Child("CoinSpawn", block, 0).transform.position = new Vector3(0, 1, 0);
		}
		return block;
	}
	
	static BoardControl Tap ( string name, GameObject board  ){
		var tap = new GameObject(name).AddComponent<BoardControl>();
		// Only the single-player board is named Board, so any other target counts as split-screen.
		tap.isSplitscreen = board.name != "Board";
		tap.gameBoard = board;
		tap.speedMeter = new GameObject(name + "Meter");
		tap.speedMeter.AddComponent<SpriteRenderer>();
		return tap;
	}
	
	public GameObject[] Blocks (){
		// Direct children of blocksParent in the order they were added; a destroyed block leaves
		// this list only at the end of its frame.
		return manager.blocksParent.transform.Cast<Transform>().Select(block => block.gameObject).ToArray();
	}
	
	public GameObject Coin (){
		// Looks only at the blocks' direct children, so a coin placed anywhere else is not found
		// and the result is null.
		return Blocks().SelectMany(block => block.transform.Cast<Transform>()).Select(child => child.gameObject).FirstOrDefault(child => child.tag == "Coin");
	}
	
	/// <summary>
	/// One command, then one frame (or N for `wait N`); answers with the status line or what was wrong.
	/// </summary>
	public string Command ( string line  ){
		// A blank line runs no frame and answers with the status.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0){
			return Status();
		}
		// With no number given, the command means player 1.
		var number = 1;
		// Upper bound: the last model index for model, 100000 for wait, and otherwise the board
		// count, so "tap 2" fails in single-player.
		var most = words[0] == "model" ? manager.playerModels.Length - 1 : words[0] == "wait" ? 100000 : taps.Length;
		// Lower bound 1 for tap, release and crash, else 0; the bound is checked even for commands
		// that ignore the number, so "play 5" is rejected.
		if(words.Length > 1 && (!int.TryParse(words[1], out number) || number < (words[0] == "tap" || words[0] == "release" || words[0] == "crash" ? 1 : 0) || number > most)){
			return "bad number: " + words[1];
		}
		var player = number == 2 ? manager.player2Object : manager.playerObject;
		switch(words[0]){
			case "play": manager.StartRound(); break;
			case "tap": taps[number - 1].TapStart(); break;
			case "release": taps[number - 1].TapEnd(); break;
			// No extra frame here, so "wait 10" advances exactly 0.2 s.
			case "wait": Engine.Run(number); return Status();
			case "coin":
				var coin = Coin();
				if(coin == null){
					return "no coin in the scene";
				}
				// The player gets the contact first, then the coin; it is always player 1.
				manager.playerObject.SendMessage("OnCollisionEnter", new Collision(coin));
				coin.SendMessage("OnCollisionEnter", new Collision(manager.playerObject));
				break;
			case "crash":
				var blocks = Blocks();
				if(blocks.Length == 0){
					return "no block in the scene";
				}
				// The first block in child order is the oldest still present.
				player.SendMessage("OnCollisionEnter", new Collision(blocks[0]));
				break;
			case "continue":
			case "decline":
				if(!manager.continuePanel.activeSelf){
					return "the continue panel is not shown";
				}
				if(words[0] == "continue"){ manager.ResumePlay(); }else{ manager.DontContinue(); }
				break;
			case "video":
				if(!manager.videoButton.activeSelf){
					return "the video button is not shown";
				}
				services.ShowRewardedVideo();
				break;
			case "model": manager.SetPlayerModel(number); break;
			case "mute": PlayerPrefs.SetInt("AudioEnabled", 1); break;
			case "unmute": PlayerPrefs.SetInt("AudioEnabled", 0); break;
			default: return "unknown command: " + words[0];
		}
		// The frame lets deferred destroys and coroutine steps show in the answer.
		Engine.Run(1);
		return Status();
	}
	
	public string Status (){
		var music = jukebox.GetComponent<AudioSource>();
		// Invariant formatting keeps a decimal point under any culture; each entry is one board's
		// x, the board itself or player1 and player2.
		var boards = string.Join(",", taps.Select(tap => FormattableString.Invariant($"{tap.gameBoard.transform.position.x:0.000}")));
		var speeds = string.Join(",", taps.Select(tap => FormattableString.Invariant($"{tap.currentSpeed:0.0000}")));
		var scores = manager.isSplitscreen ? Text(manager.scoreTextPlayer1) + "," + Text(manager.scoreTextPlayer2) : Text(manager.scoreText);
		// Music reads none once the clip's length of game time has passed.
		return FormattableString.Invariant($"t={Time.time:0.00} {(manager.playing ? "playing" : "stopped")} board={boards} speed={speeds} blocks={manager.blockPosition}/{Blocks().Length} score={scores} coins={Text(manager.coinsText)} high={Text(manager.highScoreTextGO)} continue={(manager.continuePanel.activeSelf ? "shown" : "hidden")} video={(manager.videoButton.activeSelf ? "shown" : "hidden")} cam={cam.transform.position.x:0.00} music={(music.isPlaying ? music.clip.name : "none")} pitch={music.pitch:0.000} volume={music.volume:0.000}");
	}
	
	static string Text ( GameObject textObject  ){
		return textObject.GetComponent<TextMesh>().text;
	}
	
	/// <summary>
	/// The command loop: a status line first, then one answer a line, until `quit` or the end of the input.
	/// </summary>
	public void  Play ( TextReader input  ){
		Console.WriteLine(Status());
		string line;
		// Trim lets " quit " end the loop; no line after quit is read.
		while((line = input.ReadLine()) != null && line.Trim() != "quit"){
			Console.WriteLine(Command(line));
		}
	}
}
