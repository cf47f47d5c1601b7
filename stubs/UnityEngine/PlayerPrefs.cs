// Stand-in for the engine (Unity), written for this project: not the real engine.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Kept in a key=value text file at path; in memory while no path is set.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values = new Dictionary<string, int>();
		static string file;

		public static string path {
			get { return file; }
			set {
				file = value;
				values.Clear();
				if(!File.Exists(value)){ return; }
				foreach(var line in File.ReadAllLines(value)){
					var pair = line.Split('=');
					values[pair[0]] = int.Parse(pair[1]);
				}
			}
		}

		public static int GetInt (string key){
			return values.TryGetValue(key, out var value) ? value : 0;
		}

		public static void  SetInt (string key, int value){
			values[key] = value;
			Save();
		}

		public static bool HasKey (string key){
			return values.ContainsKey(key);
		}

		public static void  DeleteAll (){
			values.Clear();
			Save();
		}

		static void  Save (){
			if(file != null){ File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value)); }
		}
	}
}
