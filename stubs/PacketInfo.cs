// Stand-in for the phone's native share SDK (not the real one): logs each share it is given and
// keeps the last one, as the share dialog would show it.
using UnityEngine;

public class PacketInfo
{
	public static object[] LastShare;

	public static void CallShare(int id, int state, string title, string text, string imgurl, string url)
	{
		LastShare = new object[] { id, state, title, text, imgurl, url };
		Debug.Log("PacketInfo.CallShare " + string.Join(" | ", LastShare));
	}
}
