// Stand-in for the analytics service, which cannot be had here: it prints what it is told.
using UnityEngine;

public class AnalyticsController {
	public static AnalyticsController instance;

	public AnalyticsController() {
		instance = this;
	}

	public void LogTransaction(int amount, string item, string type, int count) {
		Debug.Log("Analytics: " + count + " " + item + " (" + type + ") for " + amount);
	}
}
