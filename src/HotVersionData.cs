/*
 * Holds the static settings of the hot-update flow: the switch, the check URL template, and the
 * per-app data folder where downloaded files and version manifests live. It also defines plain
 * record classes, among them the version manifest and the check reply that LitJson maps.
 */
using UnityEngine;
using System.Collections.Generic;

public class HotVersionData
{
	public HotVersionData ()
	{
	}

	public static bool UseUpdate = true;
	public static int UpdateVer = 6670; 
	/// <summary>
	/// Filled in order with the app id, the game name, UpdateVer and the platform enum as an int.
	/// </summary>
	public static string UpdateUrl = "http://hotupdate.example/pophp/hotver/hot_ver.php?packetid={0}&hottype={1}&version={2}&math={3}";
	public static string UpdateMatchConfig = string.Empty;

	public static string GameDataPath
	{
		get{
			// Every downloaded file and manifest sits under this folder, one per app id, with a
			// trailing slash.
			return string.Format("{0}/velnetra_game/{1}/", Application.persistentDataPath, Global_Variable.Apkid);
		}
	}
}

public class VersionInfo
{
	public string d; //原地址
	public int v; //整体版本
	public string h; //整体sha1
	public Dictionary<string,ResInfo> r = new Dictionary<string, ResInfo>();
}

public class ResInfo
{
	public string h;//文件sha1
	public int s;//文件大小
}


public class hotver
{
	public string packetid;
	public string hottype;
	public string ver;
	public string url;
}

public class matchVersion
{
	public string ver;
}

public class matchConfigList
{
	public string matchConfig_url;
	public string[] matchTex_url;
}
