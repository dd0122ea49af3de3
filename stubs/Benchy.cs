// Stand-in for the Benchy timing helper: times a named span in real time and logs it.
using System.Collections.Generic;
using System.Diagnostics;

public class Benchy
{
	static Dictionary<string, Stopwatch> spans = new Dictionary<string, Stopwatch>();

	public static void Begin(string spanName)
	{
		spans[spanName] = Stopwatch.StartNew();
	}

	public static void End(string spanName)
	{
		UnityEngine.Debug.Log("Benchy: " + spanName + " took " + spans[spanName].ElapsedMilliseconds + " ms");
	}
}
