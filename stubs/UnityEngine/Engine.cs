// Stand-in for the engine (Unity), written for this project: not the real engine.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The host's part: the scene, the frames, the scripts' calls and the deferred destroys.</summary>
	public static class Engine
	{
		public const float FixedStep = 0.02f;
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<GameObject> destroys = new List<GameObject>();
		static List<(MonoBehaviour owner, IEnumerator routine, double until)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
		static HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();

		/// <summary>An empty scene at time 0.</summary>
		public static void  Reset (){
			roots.Clear();
			destroys.Clear();
			routines.Clear();
			awoken.Clear();
			started.Clear();
			Time.timeScale = 1;
			Time.clock = 0;
		}

		/// <summary>A template object, outside the scene until Instantiate copies it in.</summary>
		public static GameObject Prefab (string name){
			var prefab = new GameObject(name);
			roots.Remove(prefab);
			return prefab;
		}

		/// <summary>Frames of FixedStep: FixedUpdate (none while timeScale is 0), Update, the coroutines, the destroys.</summary>
		public static void  Run (int frames){
			for(var frame = 0; frame < frames; frame++){
				// Every frame here is exactly FixedStep of scaled game time, with one FixedUpdate
				// per frame; Unity varies deltaTime with real time and runs FixedUpdate zero or
				// several times a frame.
				Time.deltaTime = FixedStep * Time.timeScale;
				Time.clock += Time.deltaTime;
				if(Time.timeScale > 0){ Phase("FixedUpdate"); }
				Phase("Update");
				foreach(var entry in routines.ToArray()){
					if(!entry.owner.gameObject.Live){
						routines.Remove(entry);
					}else if(Time.clock >= entry.until){
						routines.Remove(entry);
						Resume(entry.owner, entry.routine);
					}
				}
				foreach(var obj in destroys.Distinct().ToArray()){
					obj.destroyed = true;
					if(obj.transform.parent != null){ obj.transform.parent.children.Remove(obj.transform); }
					roots.Remove(obj);
				}
				destroys.Clear();
			}
		}

		internal static IEnumerable<GameObject> All (){
			return roots.ToArray().SelectMany(root => root.Tree());
		}

		static void  Phase (string method){
			foreach(var script in All().SelectMany(obj => obj.components).OfType<MonoBehaviour>().ToArray()){
				if(!script.gameObject.Live){ continue; }
				Wake(script);
				if(started.Add(script)){ Call(script, "Start", null); }
				Call(script, method, null);
			}
		}

		internal static void  Wake (MonoBehaviour script){
			if(awoken.Add(script)){ Call(script, "Awake", null); }
		}

		internal static void  Resume (MonoBehaviour owner, IEnumerator routine){
			if(routine.MoveNext()){
				var wait = routine.Current as WaitForSeconds;
				routines.Add((owner, routine, Time.clock + (wait != null ? wait.seconds : 0)));
			}
		}

		internal static void  Send (IEnumerable<MonoBehaviour> scripts, string method, object value){
			var received = false;
			foreach(var script in scripts){ received |= Call(script, method, value); }
			if(!received){ MonoBehaviour.print("SendMessage " + method + " has no receiver!"); }
		}

		static bool Call (MonoBehaviour script, string method, object value){
			var found = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if(found == null){ return false; }
			found.Invoke(script, BindingFlags.DoNotWrapExceptions, null, found.GetParameters().Length == 0 ? null : new[]{ value }, null);
			return true;
		}
	}
}
