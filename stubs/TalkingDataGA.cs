// Stand-in for the TalkingData analytics service (not the real one): logs each event it is given.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TalkingDataGA
{
	public static void OnEvent(string actionId, Dictionary<string, object> parameters)
	{
		Debug.Log("TalkingDataGA.OnEvent " + actionId + " " + string.Join(" ", parameters.Select(kv => kv.Key + "=" + kv.Value)));
	}
}
