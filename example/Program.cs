using UnityEngine;

/// <summary>
/// The start: `split` as the first argument loads the split-screen scene. Commands come from standard input.
/// </summary>
public static class Program
{
	public static void  Main (string[] args){
		PlayerPrefs.path = "PlayerPrefs.txt";
		new GameScene(args.Length > 0 && args[0] == "split").Play(System.Console.In);
	}
}
