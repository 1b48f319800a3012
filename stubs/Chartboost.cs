// Stand-in for the Chartboost SDK: no ad service is reached; showing more apps prints.
using UnityEngine;

namespace ChartboostSDK {

	public class CBLocation {
		public static readonly CBLocation Default = new CBLocation("Default");
		private string name;

		private CBLocation(string name){ this.name = name; }
		public override string ToString(){ return name; }
	}

	public static class Chartboost {
		public static void cacheMoreApps(CBLocation location){
			Debug.Log("Chartboost cached more apps (" + location + ")");
		}

		public static void showMoreApps(CBLocation location){
			Debug.Log("Chartboost showed more apps (" + location + ")");
		}
	}
}
