/*
 * Drives per-game hot updating, then loads that game's code. Update_Folder asks the server for the
 * current version, and checkVersion compares it with the local manifest and fetches the server
 * manifest. initDownload deletes dropped files, downloads changed ones and saves the manifest.
 * Every outcome ends in OnUpdateOver, which records the time for non-error results, raises
 * updateOver and loads the next step. Finishing "config" starts "hall", "hall" loads the hall dll,
 * and any other name loads that game's dll.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public delegate void onUpdateOver (string gname,loadoverType type);
public delegate void onUpdateProgress (string gname,int d,int all);
public delegate void onUpdateCheck (string gname,int step);

public class VelnetraRes:MonoBehaviour
{
	private static VelnetraRes self = null;
	public static VelnetraRes Self
	{
		get{
			return self;
		}
	}

	public event onUpdateProgress updateProgress;
	public event onUpdateOver updateOver;
	public event onUpdateCheck updateCheck;

	[HideInInspector]
	public Transform uiRoot;
	private int layerUI;

	/// <summary>
	/// Server time of the last non-error result per game, used to skip checking again within 3600.
	/// </summary>
	private Dictionary<string,int> LastUpdateDic = new Dictionary<string, int>();

	void Awake()
	{
		self = this;
		// Needs a UIHall/Camera object in the scene at Awake, because LoadUI parents every built
		// UI under it.
		uiRoot = GameObject.Find ("UIHall/Camera").transform;
		layerUI = LayerMask.NameToLayer ("GameUI");
	}

	/// <summary>
	/// 检查资源,下载更新
	/// </summary>
	/// <param name="gname"></param>
	public void Update_Folder(string gname,bool flgupdate)
	{
		Dictionary<string,object> datadic = new Dictionary<string, object>();
		datadic.Add("游戏",gname);
		datadic.Add("类型","开始热更");
		TalkingDataGA.OnEvent("启动",datadic);
		if(updateCheck != null)
		{
			updateCheck(gname,1);
		}
		// With updating off the result is verNone, which still records the time and goes on to
		// load.
		if(!flgupdate)
		{
			OnUpdateOver(gname,loadoverType.verNone);
			return;
		}
		bool flgTimeSame = false;
		if(LastUpdateDic.ContainsKey(gname))
		{
			int lastTime = LastUpdateDic[gname];
			// Example: a last success at 1000 and Time_Server 4000 give 3000 < 3600, so the server
			// is not asked and the result is verHaveUpdate.
			if(Global_Variable.Time_Server - lastTime < 3600)
			{
				flgTimeSame = true;
			}
		}
		if(flgTimeSame)
		{
			OnUpdateOver(gname,loadoverType.verHaveUpdate);
			return;
		}
		string hurl = string.Format(HotVersionData.UpdateUrl,Global_Variable.Apkid,gname,HotVersionData.UpdateVer,(int)Application.platform);
		HttpHelper.Self.GetHttpRes(hurl, string.Empty, delegate(WWW www, string tag) {
			if(updateCheck != null)
			{
				updateCheck(gname,2);
			}
			if(string.IsNullOrEmpty(www.error))
			{
				hotver hover = null;
				try{
					hover = JsonMapper.ToObject<hotver>(www.text);
				}catch{
				}
				// A reply that is not valid JSON or lacks ver ends as verHotErr, which records no
				// time, so the next call asks again.
				if(hover != null && hover.ver != null)
				{
					checkVersion(gname,hover);
				}else{
					OnUpdateOver(gname,loadoverType.verHotErr);
				}
			}else{
				OnUpdateOver(gname,loadoverType.verHotErr);
			}
		});
	}

	void checkVersion(string gname, hotver hover)
	{
		VersionInfo locVer = ResManage.Self.GetLocalVersion (gname);
		// Server version "0" removes all downloaded files and the manifest.
		if (hover.ver.Equals ("0"))
		{
			ResManage.Self.ClearVersion(gname,locVer);
			OnUpdateOver(gname,loadoverType.verZero);
			return;
		}
		// The versions are compared as strings, so "12" matches a local v of 12.
		if(hover.ver.Equals(locVer.v+""))
		{
			OnUpdateOver(gname,loadoverType.verSame);
			return;
		}
		string r_url = string.Format(hover.url,"cartoon",gname);
		r_url = r_url + "/"+ gname +"_" + hover.ver + ".json";
		HttpHelper.Self.GetHttpRes(r_url, string.Empty, delegate(WWW www, string tag) {
			try{
				if(updateCheck != null)
				{
					updateCheck(gname,3);
				}
				if(string.IsNullOrEmpty(www.error))
				{
					VersionInfo serVer = JsonMapper.ToObject<VersionInfo>(www.text);
					initDownload(gname,locVer,serVer,hover);
				}else{
					Debug.LogError("url = "+ r_url + " err = "+www.error);
					OnUpdateOver(gname,loadoverType.verErr);
				}
			}catch{
				OnUpdateOver(gname,loadoverType.verErr);
			}
		});
	}

	void initDownload(string gname,VersionInfo locVer, VersionInfo serVer, hotver hover)
	{
		List<string> downlist = new List<string>();
		List<string> dellist = new List<string>();
		// A key is downloaded when it is new or its hash or size differs. Keys found only locally
		// are deleted and removed from the manifest before downloading starts.
		foreach (KeyValuePair<string,ResInfo> kv in serVer.r) {
			if(!locVer.r.ContainsKey(kv.Key))
			{
				downlist.Add(kv.Key);
			}else if(kv.Value.h != locVer.r[kv.Key].h || kv.Value.s != locVer.r[kv.Key].s)
			{
				downlist.Add(kv.Key);
			}
		}
		foreach(KeyValuePair<string,ResInfo> kv in locVer.r)
		{
			if(!serVer.r.ContainsKey(kv.Key))
			{
				dellist.Add(kv.Key);
			}
		}
		ResManage.Self.DelectFile(gname,dellist);
		foreach(string d in dellist)
		{
			locVer.r.Remove(d);
		}
		int needDownCount = downlist.Count;
		if(needDownCount > 0)
		{
			int haveDownCount = 0;
			// Every response counts toward the total, even a failed or mismatched one, which
			// leaves its entry unchanged.
			ResManage.Self.DownloadFile(gname,hover,downlist,delegate(WWW www, string tag) {
				try
				{
					if(string.IsNullOrEmpty(www.error))
					{
						ResInfo ri = new ResInfo();
						ri.h = ResManage.Self.GetSha1Code(www.bytes);
						ri.s = www.bytes.Length;
						if(!ri.h.Equals(serVer.r[tag].h))
						{
							throw new System.IO.InvalidDataException("sha1 err: " + tag);
						}
						ResManage.Self.SaveFile(gname,www,tag);
						if(locVer.r.ContainsKey(tag))
						{
							locVer.r[tag] = ri;
						}else{
							locVer.r.Add(tag,ri);
						}
					}
				}catch(System.Exception e){
					Debug.LogError(e.Message);
				}
				haveDownCount++;
				if(haveDownCount == needDownCount)
				{
					// The server manifest, with its v, is adopted only when the recomputed hash
					// matches the server's. Otherwise the old v stays, so the next check diffs
					// again and fetches only what is still wrong.
					locVer.h = ResManage.Self.GetSha1Code(locVer);
					if(locVer.h.Equals(serVer.h))
					{
						locVer = serVer;
					}
					ResManage.Self.SaveVerJson(gname,locVer);
					OnUpdateOver(gname,locVer.h.Equals(serVer.h) ? loadoverType.verUpdate : loadoverType.verErr);
				}else{
					// Saving after each file lets an interrupted update resume without refetching
					// files already verified.
					ResManage.Self.SaveVerJson(gname,locVer);
				}
				if(updateProgress != null)
				{
					updateProgress(gname,haveDownCount,needDownCount);
				}
			});
		}else{
			locVer.h = ResManage.Self.GetSha1Code(locVer);
			if(locVer.h.Equals(serVer.h))
			{
				locVer = serVer;
			}
			ResManage.Self.SaveVerJson(gname,locVer);
			// This path reports verDel whether or not the hashes matched.
			OnUpdateOver(gname,loadoverType.verDel);
		}
	}

	private void OnUpdateOver(string gname, loadoverType type)
	{
		//出错时不记时间,下次检查再连服务器
		if(type != loadoverType.verHotErr && type != loadoverType.verErr)
		{
			if(!LastUpdateDic.ContainsKey(gname))
			{
				LastUpdateDic.Add(gname,Global_Variable.Time_Server);
			}else{
				LastUpdateDic[gname] = Global_Variable.Time_Server;
			}
		}
		if(updateOver != null)
		{
			updateOver(gname,type);
		}
		laterDeal(gname,type);
	}

	void laterDeal(string gname, loadoverType type)
	{
		Dictionary<string,object> datadic = new Dictionary<string, object>();
		datadic.Add("游戏",gname);
		datadic.Add("类型","热更完成");
		TalkingDataGA.OnEvent("启动",datadic);
		if(gname.Equals("config"))
		{
			Update_Folder("hall",HotVersionData.UseUpdate);
		}else if(gname.Equals("hall"))
		{
			LoadHall(gname);
		}else{
			LoadGame(gname);
		}
	}

	void LoadGame(string gname)
	{
		byte[] dll = ResManage.Self.GetDll(gname);
		VelnetraSDK.Self.LoadGameDll(gname,dll);
	}

	void LoadHall(string gname)
	{
		byte[] dll = ResManage.Self.GetDll(gname);
		VelnetraSDK.Self.LoadHallDll(gname,dll);
	}



	public GameObject LoadUI(string gname, string val)
	{
		// The layout is cached by ResManage. The built object is reset to unit scale at the root's
		// origin and moved to the GameUI layer.
		MyJson.JsonNode_Object json = ResManage.Self.GetLayout(val);
		GameObject root = GameObjParser.FromJson(json, null);
		Transform trs = root.transform;
		trs.parent = uiRoot;
		trs.localScale = Vector3.one;
		trs.localPosition = Vector3.zero;
		NGUITools.SetLayer(root, layerUI);
		return root;
	}
}
