/*
 * Calls single Manager and Jukebox methods directly on a fresh single-player scene, checking the
 * values they compute; PlayerPrefs is emptied first so stored coins and scores do not leak between
 * tests.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the game rests on, beyond the paths that SceneTests takes.
/// </summary>
public class RuleTests
{
	Manager manager;
	
	public RuleTests (){
		PlayerPrefs.DeleteAll();
		manager = new GameScene(false).manager;
	}
	
	[Fact]
	public void  MusicPitchStaysFlatAtLowSpeedAndIsCappedAtOne (){
		var jukebox = GameObject.Find("Lumbergh").GetComponent<Jukebox>();
		var music = jukebox.GetComponent<AudioSource>();
		// For 0.013, pitch 0.816+0.013×9=0.933 and volume 0.5+0.013×8=0.604; at 0.005 pitch stays
		// at 0.9, and at 0.05 it caps at 1.
		foreach(var (speed, pitch, volume) in new[]{ (0.005f, 0.9f, 0.54f), (0.013f, 0.933f, 0.604f), (0.05f, 1f, 0.9f) }){
			jukebox.SetAudioPitch(speed);
			Assert.Equal(pitch, music.pitch, 0.0001f);
			Assert.Equal(volume, music.volume, 0.0001f);
		}
	}
	
	[Fact]
	public void  CoinsAddToAStoredCountAndAContinueCanGoBelowZero (){
		PlayerPrefs.SetInt("Coins", 5);
		manager.AddCoin();
		Assert.Equal("6", SceneTests.Text(manager.coinsTextBC));
		PlayerPrefs.DeleteAll();
		// With no coins stored, a continue still takes its price of 50.
		manager.ResumePlay();
		Assert.Equal(-50, PlayerPrefs.GetInt("Coins"));
	}
	
	[Fact]
	public void  ABetterScoreReplacesTheStoredHighScore (){
		PlayerPrefs.SetInt("HighScore", 3);
		manager.blockPosition = 5;
		manager.SetHighScore();
		Assert.Equal(5, PlayerPrefs.GetInt("HighScore"));
		Assert.Equal("5", SceneTests.Text(manager.highScoreTextFP));
	}
	
	[Fact]
	public void  EasyBlocksStopAtPosition35 (){
		// 34 and 36 lie either side of the cut-off; [^1] is the block just placed.
		foreach(var (position, easy) in new[]{ (34, true), (36, false) }){
			manager.blockPosition = position;
			manager.PlaceBlock();
			Assert.Equal(easy, SceneTests.Children(manager.blocksParent)[^1].name == "EasyBlock");
		}
	}
}
