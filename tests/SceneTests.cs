/*
 * Drives whole GameScene instances through Command lines and frames, then checks the resulting
 * objects, texts, PlayerPrefs and console output. Tests share the static engine, PlayerPrefs and
 * Console, so parallel runs are turned off. Each test empties PlayerPrefs and seeds Random with 7
 * so any random choice repeats between runs. A new scene resets the engine but not PlayerPrefs, so
 * a test can rebuild the scene to see what was saved.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game does, through the start's scene, its commands and the stand-in's frames.
/// </summary>
public class SceneTests
{
	public SceneTests (){
		PlayerPrefs.DeleteAll();
		Random.InitState(7);
	}
	
	public static float X ( GameObject obj  ){
		return obj.transform.position.x;
	}
	
	public static string Text ( GameObject obj  ){
		return obj.GetComponent<TextMesh>().text;
	}
	
	public static GameObject[] Children ( GameObject obj  ){
		return obj.transform.Cast<Transform>().Select(child => child.gameObject).ToArray();
	}
	
	/// <summary>
	/// Answers the continue panel after a crash.
	/// </summary>
	static void  Crash ( GameScene scene, string then  ){
		scene.Command("crash");
		scene.Command(then);
	}
	
	[Fact]
	public void  RoundStartClearsBlocksAndSetsThePlayerAndBoards (){
		var s = new GameScene(false);
		var m = s.manager;
		s.Command("play"); s.Command("tap"); s.Command("wait 200");
		Crash(s, "decline");
		Assert.NotEmpty(s.Blocks());
		Assert.False(m.helperText.activeSelf);
		// Moved by hand so the next play shows the board reset: it ends at (currentSpeed, 0, 0),
		// one frame from the origin at speed 0.001.
		m.board.transform.position = new Vector3(3, 2, 1);
		s.Command("play");
		Assert.Empty(s.Blocks());
		var model = Assert.Single(Children(m.playerParent));
		Assert.Equal("Runner", model.name);
		Assert.Equal(new[]{ 13, 13 }, new[]{ model.layer, Children(model)[0].layer });
		Assert.Equal(X(m.playPanel), X(m.focusObject));
		Assert.True(m.helperText.activeSelf);
		Assert.Equal(0.001f, s.taps[0].currentSpeed, 0.00001f);
		Assert.Equal(new Vector3(s.taps[0].currentSpeed, 0, 0), m.board.transform.position);
	}
	
	[Fact]
	public void  TheBoardRunsAtTheSpeedThatTheMeterAndMusicFollow (){
		var s = new GameScene(false);
		var tap = s.taps[0];
		var board = s.manager.board;
		s.Command("play"); s.Command("wait 150");
		// Without a tap, 150 frames settle the speed near 0.0125; holding raises it to about 0.03,
		// and releasing brings it back.
		Assert.InRange(tap.currentSpeed, 0.0121f, 0.0131f);
		var x = X(board);
		s.Command("tap"); s.Command("wait 30");
		Assert.InRange(tap.currentSpeed, 0.03f, 0.031f);
		// About 0.03 a frame over 30 frames comes to well over 0.5.
		Assert.True(X(board) > x + 0.5f);
		s.Command("release"); s.Command("wait 30");
		Assert.InRange(tap.currentSpeed, 0.0121f, 0.0131f);
		var music = s.jukebox.GetComponent<AudioSource>();
		// At speed 0.0125 this gives pitch 0.9285 and volume 0.6.
		Assert.Equal(0.816f + tap.currentSpeed * 9, music.pitch, 0.0001f);
		Assert.Equal(0.5f + tap.currentSpeed * 8, music.volume, 0.0001f);
		var meter = tap.speedMeter.GetComponent<SpriteRenderer>();
		// At 0.0125: 0.0125×1200−8 = 7, so alpha is 7/255.
		Assert.Equal((int)(tap.currentSpeed * 1200 - 8) / 255f, meter.color.a, 0.0001f);
		Crash(s, "decline");
		// After declining, the board slows to a stop without ever moving back.
		for(var frame = 0; frame < 40; frame++){
			x = X(board);
			s.Command("wait 1");
			Assert.True(X(board) >= x);
		}
		Assert.Equal(0, tap.currentSpeed);
		Assert.Equal(0, meter.color.a);
	}
	
	[Fact]
	public void  BlocksAreLaidAtEachWholePositionAndExpireOnlyWhilePlaying (){
		var s = new GameScene(false);
		var m = s.manager;
		s.Command("play"); s.Command("tap"); s.Command("wait 300");
		var blocks = s.Blocks();
		// One block per whole position reached, with the last position within one unit of the
		// board.
		Assert.Equal(m.blockPosition, blocks.Length);
		Assert.InRange(m.blockPosition, X(m.board) - 1, X(m.board) + 1);
		for(var i = 0; i < blocks.Length; i++){
			Assert.Equal(i % 2 == 0, blocks[i].name == "EasyBlock");
		}
		// The score shown is one less than the block count.
		Assert.Equal((m.blockPosition - 1).ToString(), Text(m.scoreText));
		Assert.False(m.helperText.activeSelf);
		// 710 more frames (14.2 s) remove the oldest block but not the newest; after the round
		// ends, 1100 frames remove none.
		s.Command("wait 710");
		// The bool conversion is false once an object is destroyed.
		Assert.False(blocks[0]);
		Assert.True(blocks[^1]);
		blocks = s.Blocks();
		Crash(s, "decline");
		s.Command("wait 1100");
		Assert.All(blocks, block => Assert.True(block));
	}
	
	[Fact]
	public void  ACoinTouchedByThePlayerIsTakenAndCounted (){
		var s = new GameScene(false);
		s.Command("play"); s.Command("tap");
		// Waits in steps of 50 frames, at most 40 times, until some block carries a coin.
		for(var i = 0; i < 40 && s.Coin() == null; i++){
			s.Command("wait 50");
		}
		var coin = s.Coin();
		// A coin touched by a block, not by the player, must stay.
		coin.SendMessage("OnCollisionEnter", new Collision(s.Blocks()[0]));
		s.Command("wait 1");
		Assert.True(coin);
		s.Command("coin");
		Assert.False(coin);
		Assert.Equal(new[]{ "1", "1", "1" }, new[]{ s.manager.coinsText, s.manager.coinsTextGO, s.manager.coinsTextBC }.Select(Text));
	}
	
	[Fact]
	public void  ACrashHaltsTheRoundUntilContinuedOrDeclined (){
		var s = new GameScene(false);
		var m = s.manager;
		// A continue costs 50, leaving 10 of these 60.
		PlayerPrefs.SetInt("Coins", 60);
		s.Command("play"); s.Command("wait 150"); s.Command("crash");
		Assert.True(m.continuePanel.activeSelf);
		var x = X(m.board);
		s.Command("wait 10");
		// The board stays still while the panel is shown.
		Assert.Equal(x, X(m.board));
		s.Command("continue");
		Assert.Equal("10", Text(m.coinsText));
		// A crash right after continuing shows no panel, and the board has gone on past x.
		s.Command("crash");
		Assert.False(m.continuePanel.activeSelf);
		Assert.True(X(m.board) > x);
		// In a new round, a crash shows the panel again.
		s.Command("play"); s.Command("wait 10"); s.Command("crash");
		Assert.True(m.continuePanel.activeSelf);
		s.Command("decline");
		Assert.False(m.continuePanel.activeSelf);
		Assert.False(m.playing);
	}
	
	[Fact]
	public void  RoundEndKeepsTheBestScoreAndShowsTheAdvertEveryThirdRound (){
		// Captures the stub services' printed messages.
		var output = new StringWriter();
		Console.SetOut(output);
		var s = new GameScene(false);
		var m = s.manager;
		s.Command("play"); s.Command("tap"); s.Command("wait 200");
		Crash(s, "decline");
		var best = m.blockPosition;
		Assert.Contains("score posted: " + best, output.ToString());
		Assert.Equal(best.ToString(), Text(m.highScoreTextGO));
		var sound = m.mainCam.GetComponent<AudioSource>();
		Assert.True(sound.isPlaying);
		Assert.Equal("impact", sound.clip.name);
		Assert.Equal(X(m.gameOverPanel), X(m.focusObject));
		Assert.True(m.videoButton.activeSelf);
		// No advert after round one; it appears by the third.
		Assert.DoesNotContain("advert", output.ToString());
		for(var round = 2; round <= 3; round++){
			s.Command("play"); s.Command("wait 100");
			Crash(s, "decline");
		}
		Assert.Equal(best, PlayerPrefs.GetInt("HighScore"));
		Assert.Equal(best.ToString(), Text(m.highScoreTextFP));
		Assert.Contains("advert shown", output.ToString());
		Assert.Equal("25", Text(m.coinsText));
	}
	
	[Fact]
	public void  TheRewardedVideoPaysAndHidesTheButtonForNinePlays (){
		var s = new GameScene(false);
		var m = s.manager;
		// The video pays 25 and hides its button; EndRound keeps it hidden at playCount 9 and
		// shows it again at 10.
		s.Command("video");
		Assert.Equal("25", Text(m.coinsText));
		Assert.Equal("the video button is not shown", s.Command("video"));
		m.playCount = 9;
		m.EndRound();
		Assert.False(m.videoButton.activeSelf);
		m.playCount = 10;
		m.EndRound();
		Assert.True(m.videoButton.activeSelf);
	}
	
	[Fact]
	public void  TheChosenModelIsShownSavedAndPlayedAfterARestart (){
		var s = new GameScene(false);
		// Only the last choice is previewed and saved, and a rebuilt scene reads it back from
		// PlayerPrefs.
		s.Command("model 0");
		s.Command("model 1");
		Assert.Equal("Robot", Assert.Single(Children(s.manager.playerPreview)).name);
		Assert.Equal(1, PlayerPrefs.GetInt("PlayerModel"));
		s = new GameScene(false);
		Assert.Equal("Robot", Assert.Single(Children(s.manager.playerPreview)).name);
		s.Command("play");
		var model = Assert.Single(Children(s.manager.playerParent));
		Assert.Equal("Robot", model.name);
		Assert.Equal(13, model.layer);
	}
	
	[Fact]
	public void  SplitScreenBoardsRunTowardMinusXAndScoreTheirDistance (){
		var s = new GameScene(true);
		var m = s.manager;
		s.Command("play"); s.Command("tap 2"); s.Command("wait 200");
		// Both split boards move toward −x, and player 2, holding its tap, goes further.
		Assert.True(X(m.player1) < -0.5f && X(m.player2) < X(m.player1) - 0.5f);
		m.SetScore();
		// Each score is the whole part of the distance run, e.g. x = −3.7 scores 3.
		Assert.Equal(((int)-X(m.player1)) + "," + ((int)-X(m.player2)), Text(m.scoreTextPlayer1) + "," + Text(m.scoreTextGOPlayer2));
		Assert.Equal(14, Assert.Single(Children(m.player2Parent)).layer);
		var blocks = s.Blocks();
		Assert.Equal(m.blockPosition, blocks.Length);
		for(var i = 0; i < blocks.Length; i++){
			// Block i lies at x = −i−9, so −9, −10 and so on; no coins appear in split-screen.
			Assert.Equal(-i - 9, X(blocks[i]));
		}
		Assert.Null(s.Coin());
	}
	
	[Fact]
	public void  MusicFollowsTheSceneAndTheSoundSetting (){
		var s = new GameScene(false);
		var music = s.jukebox.GetComponent<AudioSource>();
		Assert.Equal("menu", music.clip.name);
		s.Command("mute");
		Assert.False(music.isPlaying);
		s.Command("unmute");
		Assert.True(music.isPlaying);
		s = new GameScene(true);
		music = s.jukebox.GetComponent<AudioSource>();
		for(var wait = 0; wait < 2; wait++){
			// 1300 frames are 26 s, longer than either level clip (20 s, 25 s), so a level clip
			// must have started again after one ended.
			s.Command("wait 1300");
			Assert.True(music.isPlaying);
			Assert.StartsWith("level", music.clip.name);
		}
	}
	
	[Fact]
	public void  TheCameraSettlesOnTheFocus (){
		var s = new GameScene(false);
		s.Command("play"); s.Command("wait 50");
		// 50 frames bring the camera within 0.01 of the play panel; UpdateFocus moves the focus
		// object at once.
		Assert.Equal(X(s.manager.playPanel), X(s.cam.gameObject), 0.01f);
		s.cam.UpdateFocus(s.manager.gameOverPanel);
		Assert.Equal(X(s.manager.gameOverPanel), X(s.manager.focusObject));
		s.cam.UpdateFocusVector(new Vector3(5, 0, 0));
		s.Command("wait 50");
		Assert.Equal(5, X(s.cam.gameObject), 0.01f);
	}
	
	[Fact]
	public void  AnExplosionPushesBodiesWithinItsRadiusAwayAndUp (){
		var s = new GameScene(false);
		var near = s.manager.playerObject.GetComponent<Rigidbody>();
		// A copy at x=9, a bare Collider without a Rigidbody, and a barrel at x=3: the player at
		// x=0 should be pushed toward −x and up, while the far copy stays still.
		var far = ((GameObject)Object.Instantiate(s.manager.playerModels[0], new Vector3(9, 0, 0), Quaternion.identity)).GetComponent<Rigidbody>();
		new GameObject("Bare").AddComponent<Collider>();
		Object.Instantiate(s.manager.blocks[2], new Vector3(3, 0, 0), Quaternion.identity);
		s.Command("wait 1");
		Assert.True(near.velocity.x < 0 && near.velocity.y > 0);
		Assert.Equal(0, far.velocity.magnitude);
	}
	
	[Fact]
	public void  CheckConnectionShowsTheVideoButtonInSinglePlayerWhileThePageOpens (){
		// Port 0 lets the system pick a free port; the listener answers one request with 200, so
		// the first check succeeds and the one after Stop fails.
		var server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		server.AcceptTcpClientAsync().ContinueWith(t => { using var c = t.Result; c.GetStream().Read(new byte[4096]); c.GetStream().Write(Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\n\r\n")); });
		var m = new GameScene(false).manager;
		m.connectionTestUrl = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/";
		m.CheckConnection();
		Assert.True(m.videoButton.activeSelf && !m.networkNotice.activeSelf);
		server.Stop();
		m.CheckConnection();
		Assert.True(!m.videoButton.activeSelf && m.networkNotice.activeSelf);
		m = new GameScene(true).manager;
		m.videoButton.SetActive(false);
		// In split-screen the button stays hidden and the notice is shown.
		m.CheckConnection();
		Assert.True(!m.videoButton.activeSelf && m.networkNotice.activeSelf);
	}
	
	[Fact]
	public void  TheStartAnswersEachTypedLine (){
		var output = new StringWriter();
		Console.SetOut(output);
		// "play" after quit is never read; t=0.24 is 12 frames: the constructor's, play's and ten
		// waited.
		new GameScene(false).Play(new StringReader("play\nwait 10\nfly\ntap 3\nquit\nplay\n"));
		var lines = output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal(new[]{ "unknown command: fly", "bad number: 3" }, lines[^2..]);
		Assert.StartsWith("t=0.24 playing board=0.007 speed=0.0011 blocks=1/1 score=0 coins=0 high=0 continue=hidden video=shown", lines[^3]);
	}
}
