/*
 * Loads assets by relative path, preferring a downloaded copy under HotVersionData.GameDataPath
 * and falling back to the built-in Resources copy. Layouts, configs, atlases and textures are
 * cached by name for the life of the singleton. It also holds the disk side of hot updating:
 * reading and writing each game's manifest, deleting, fetching and saving the files a manifest
 * lists, and hashing with SHA1 in Base64. A separate path downloads remote images into a download/
 * cache named by the URL's MD5 hash.
 */
using UnityEngine;
using System.IO;
using LitJson;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;

public class ResManage
{
	private ResManage()
	{
	}

	private static ResManage self = null;
	public static ResManage Self
	{
		get{
			if(self == null)
			{
				self = new ResManage();
			}
			return self;
		}
	}
	
	private SHA1Managed Sha1 = new SHA1Managed();

	/// <summary>
	/// 游戏脚本
	/// </summary>
	/// <returns>The dll.</returns>
	/// <param name="gname">Gname.</param>
	public byte[] GetDll(string gname)
	{
		// LoadFile tries this relative path under GameDataPath first, so a downloaded dll
		// overrides the built-in one.
		string file = string.Format("dll/{0}.dll",gname);
		byte[] bdll =  LoadFile(file);
		return bdll;
	}

	#region  加载文件(自定义布局,匹配游戏文件夹)
	/// <summary>
	/// 布局
	/// </summary>
	private Dictionary<string,MyJson.JsonNode_Object> dicLayout = new Dictionary<string, MyJson.JsonNode_Object>();

	/// <summary>
	/// 图集文件
	/// </summary>
	private Dictionary<string,UIAtlas> dicAtlas = new Dictionary<string, UIAtlas>();

	/// <summary>
	/// 图片贴图
	/// </summary>
	private Dictionary<string, Texture2D> dicTexture = new Dictionary<string, Texture2D>();

	/// <summary>
	/// 配置文件
	/// </summary>
	private Dictionary<string, MyJson.JsonNode_Object> dicConfig = new Dictionary<string, MyJson.JsonNode_Object>();

	#region  更新字典
	/// <summary>
	/// Reads gname_ver.json from the data folder. With no file it returns an empty manifest (v 0,
	/// no entries, null h), so every server entry counts as new.
	/// </summary>
	public VersionInfo GetLocalVersion(string gname)
	{
		VersionInfo ver = new VersionInfo ();
		string path = Path.Combine (HotVersionData.GameDataPath, gname + "_ver.json");
		if (File.Exists (path)) {
			using(StreamReader sr = File.OpenText(path)){
				string jsontext = sr.ReadToEnd();
				ver = JsonMapper.ToObject<VersionInfo>(jsontext);
			}
		}

		return ver;

	}

	/// <summary>
	/// FileMode.Create truncates any older manifest, so the file holds exactly the serialized
	/// locVer.
	/// </summary>
	public void SaveVerJson(string gname,VersionInfo locVer)
	{
		string val = JsonMapper.ToJson (locVer);
		byte[] vars = System.Text.Encoding.UTF8.GetBytes (val);
		string path = Path.Combine (HotVersionData.GameDataPath, gname + "_ver.json");
		using (FileStream fs = File.Open(path, FileMode.Create, FileAccess.Write)) {
			fs.Write (vars, 0, vars.Length);
		}
	}
	#endregion

	#region  更新版本
	public void DeleteCache()
	{
		// Removes the whole download/ folder, which holds URL images and match configs. Textures
		// already in dicTexture stay in memory.
		string cachepath = Path.Combine (HotVersionData.GameDataPath, "download/");
		DirectoryInfo dir = new DirectoryInfo (cachepath);
		if (dir.Exists) {
			dir.Delete (true);
		}
	}
	/// <summary>
	/// Deletes every file listed in the manifest and then the manifest itself, so the game runs
	/// from its built-in Resources copies.
	/// </summary>
	public void ClearVersion(string gname, VersionInfo locVer)
	{
		string path = string.Empty;
		string file = Path.Combine (HotVersionData.GameDataPath, gname + "_ver.json");
		foreach (string f in locVer.r.Keys) {
			path = Path.Combine (HotVersionData.GameDataPath, f);
			if (File.Exists (path)) {
				FileInfo fi = new FileInfo (path);
				fi.Delete ();
			}
		}
		if (File.Exists (file)) {
			FileInfo fi = new FileInfo (file);
			fi.Delete ();
		}
	}

	/// <summary>
	/// Each entry is a path relative to GameDataPath, as manifest keys are. Entries with no file on
	/// disk are skipped.
	/// </summary>
	public void DelectFile(string gname,List<string> dlist)
	{
		string tmppath = HotVersionData.GameDataPath;
		string dpath = string.Empty;
		foreach (string d in dlist) {
			dpath = Path.Combine(tmppath,d);
			if(File.Exists(dpath))
			{
				FileInfo fi = new FileInfo(dpath);
				fi.Delete();
			}
		}
	}

	public void DownloadFile(string gname,hotver hover,List<string> dlist,onHttpDownload onload)
	{
		// Example: with gname "hall" and ver "7", key "dll/hall.dll" is fetched from the formatted
		// url plus "/hall_7/dll/hall.dll". The key is also the tag, which SaveFile later uses as
		// the save path.
		string r_url = string.Format(hover.url,"cartoon",gname) + "/"+gname+"_" + hover.ver;
		string down_url = string.Empty;
		foreach (string d in dlist) {
			down_url = r_url+"/"+d;
			HttpHelper.Self.GetHttpRes(down_url, d, onload);
		}
	}

	public void SaveFile(string gname,WWW www, string tag)
	{
		// Because the tag is the manifest key, the file lands at the relative path LoadFile and
		// GetDll look up. Missing parent folders are created first.
		string filepath = Path.Combine (HotVersionData.GameDataPath, tag);
		FileInfo file = new FileInfo (filepath);
		if(!Directory.Exists(file.Directory.FullName))
		{
			Directory.CreateDirectory(file.Directory.FullName);
		}
		using (FileStream fs = File.Open(filepath, FileMode.Create, FileAccess.Write)) {
			fs.Write (www.bytes, 0, www.bytes.Length);
		}
	}

	/// <summary>
	/// 下载的图片
	/// </summary>
	/// <param name="tname">Tname.</param>
	private Texture2D GetTexture_dl(string tname)
	{
		// A cache hit returns the texture already built. On a miss with no file on disk it returns
		// null without caching, so a later download can still fill the entry.
		if(!dicTexture.ContainsKey(tname))
		{
			Texture2D tmptex = null;
			string fpath = Path.Combine(HotVersionData.GameDataPath,"download/"+tname+".0");
			if (File.Exists(fpath)) {
				byte[] tex = LoadLocalFile(fpath);
				if(fpath.Contains(".a."))
				{
					tmptex = new Texture2D (1, 1, TextureFormat.Alpha8, false);
				}else if(fpath.Contains(".r."))
				{
					tmptex = new Texture2D (1, 1, TextureFormat.RGB565, false);
				}else{
					tmptex = new Texture2D (1, 1, TextureFormat.RGBA32, false);
				}
				tmptex.LoadImage (tex);
				tmptex.Apply ();
				dicTexture.Add (tname, tmptex);
			} else {
				return null;
			}
		}
		return dicTexture[tname];
	}

	public void SaveTexture_dl(WWW www,string fname)
	{
		// Writes to download/{fname}.0, the same path GetTexture_dl reads.
		string filepath = Path.Combine (HotVersionData.GameDataPath, "download/"+ fname + ".0");
		FileInfo file = new FileInfo (filepath);
		if (!Directory.Exists (file.Directory.FullName)) {
			Directory.CreateDirectory(file.Directory.FullName);
		}
		using (FileStream fs = File.Open(filepath, FileMode.Create, FileAccess.Write)) {
			fs.Write (www.bytes, 0, www.bytes.Length);
		}
	}
	#endregion

	public string GetSha1Code(VersionInfo locVer)
	{
		List<string> newVer = new List<string> ();
		string sha1bef = string.Empty;
		foreach (KeyValuePair<string,ResInfo> kv in locVer.r) {
			newVer.Add(kv.Key+kv.Value.h);
		}
		// Example: entries a.txt with hash X and b.txt with hash Y give "a.txtX" and "b.txtY".
		// Sorting makes the joined string "a.txtXb.txtY" whatever the dictionary order, and its
		// hash is compared with the server's whole-manifest h.
		newVer.Sort ();
		foreach (string item in newVer) {
			sha1bef += item;
		}
		byte[] btmp = Encoding.UTF8.GetBytes(sha1bef);
		return GetSha1Code (btmp);
	}

	public string GetSha1Code(byte[] bytes)
	{
		// Returns the Base64 form of the SHA1, the same form stored in manifest h fields, so
		// downloaded bytes compare with them as strings.
		return System.Convert.ToBase64String (Sha1.ComputeHash (bytes));
	}

	/// <summary>
	/// 获取布局
	/// </summary>
	/// <returns>The layout.</returns>
	/// <param name="lname">Lname.</param>
	public MyJson.JsonNode_Object GetLayout(string lname)
	{
		// Nothing in this class removes cache entries, so each layout is parsed once and later
		// file changes are not re-read.
		if(!dicLayout.ContainsKey(lname))
		{
			string file = string.Format("layout/{0}.layout.txt",lname);
			byte[] bjs = LoadFile(file);
			MyJson.JsonNode_Object jslay = bytesToJson(bjs);
			dicLayout.Add(lname,jslay);
		}
		return dicLayout[lname];
	}

	public UIAtlas GetAtlasFromPrefb(string path,string key)
	{
		// Shares dicAtlas with GetAtlas, so a key equal to an atlas name returns whichever atlas
		// was loaded first.
		if(!dicAtlas.ContainsKey(key))
		{
			UIAtlas atlas = (Resources.Load(path) as GameObject).GetComponent<UIAtlas>();
			dicAtlas.Add(key,atlas);
		}
		return dicAtlas[key];
	}

	/// <summary>
	/// 获取图集
	/// </summary>
	/// <returns>The atlas.</returns>
	/// <param name="aname">Aname.</param>
	public UIAtlas GetAtlas(string aname)
	{
		if(!dicAtlas.ContainsKey(aname))
		{
			string file = string.Format("nguiatlas/{0}.atlas.txt",aname);
			byte[] bjs = LoadFile(file);
			MyJson.JsonNode_Object jsatlas = bytesToJson(bjs);
			UIAtlas atlas = AtlasMgr.UIAtlasFromJson(jsatlas,aname);
			// The material gets two separate textures: name.r.png as _MainTex and name.a.png as
			// _alpha.
			atlas.spriteMaterial.SetTexture("_MainTex",GetTexture(aname+".r.png"));
			atlas.spriteMaterial.SetTexture("_alpha",GetTexture(aname+".a.png"));
			dicAtlas.Add(aname,atlas);
		}
		return dicAtlas[aname];
	}

	public Texture2D GetTexture(string tname)
	{
		if(!dicTexture.ContainsKey(tname))
		{
			// Resolved through LoadTexture, so a downloaded nguitex/{tname}.0 wins over the
			// Resources asset.
			string file = string.Format("nguitex/{0}",tname);
			Texture2D tex = LoadTexture(file);
			dicTexture.Add(tname,tex);
		}
		return dicTexture[tname];
	}

	public void AddTexture(string tname,Texture2D tex)
	{
		if(!dicTexture.ContainsKey(tname))
		{
			dicTexture.Add(tname,tex);
		}
	}

	/// <summary>
	/// 获取配置文件
	/// </summary>
	/// <returns>The config.</returns>
	/// <param name="cname">Cname.</param>
	public MyJson.JsonNode_Object GetConfig(string cname)
	{
		if(!dicConfig.ContainsKey(cname))
		{
			string file = string.Format("config/{0}.json",cname);
			byte[] bjs = LoadFile(file);
			MyJson.JsonNode_Object jsdes = bytesToJson(bjs);
			dicConfig.Add(cname,jsdes);
		}
		return dicConfig[cname];
	}
	#endregion 

	private MyJson.JsonNode_Object bytesToJson(byte[] bs)
	{
		MyJson.JsonNode_Object mojson = null;
		using(MemoryStream ms = new MemoryStream(bs))
		{
			// The as cast yields null when the root node is not an object, and that null is what
			// callers cache.
			mojson = MyJsonBinary.Read(ms) as MyJson.JsonNode_Object;
		}
		return mojson;
	}
	private Texture2D LoadTexture(string file)
	{
		Texture2D ttex = null;
		// Downloaded textures carry a .0 suffix. Example: GetAtlas("ui") asks for
		// nguitex/ui.r.png.0, whose ".r." picks RGB565, while ui.a.png picks Alpha8 and other
		// names decode to RGBA32.
		string fpath = Path.Combine(HotVersionData.GameDataPath,file+".0");
		if (File.Exists(fpath)) {
			byte[] tex = LoadLocalFile(fpath);
			if(fpath.Contains(".a."))
			{
				ttex = new Texture2D (1, 1, TextureFormat.Alpha8, false);
			}else if(fpath.Contains(".r."))
			{
				ttex = new Texture2D (1, 1, TextureFormat.RGB565, false);
			}else{
				ttex = new Texture2D (1, 1, TextureFormat.RGBA32, false);
			}
			ttex.LoadImage (tex);
			ttex.Apply ();
		} else {
			// The Resources fallback uses the path without the .0 suffix.
			ttex = Resources.Load<Texture2D> (file);
		}
		return ttex;
	}
	/// <summary>
	/// 加载文件,优先加载下载目录中的文件,如无,加载本地
	/// </summary>
	/// <returns>The file.</returns>
	/// <param name="file">File.</param>
	private byte[] LoadFile(string file)
	{
		string newpath = Path.Combine (HotVersionData.GameDataPath, file);
		if (File.Exists (newpath)) {
			return LoadLocalFile (newpath);
		} else {
			TextAsset tmptxt = Resources.Load (file) as TextAsset;
			return tmptxt.bytes;
		}
	}
	//加载本地文件
	private byte[] LoadLocalFile(string path)
	{
		byte[] tmptxt = null;
		using (Stream ms = File.OpenRead(path)) {
			tmptxt = new byte[ms.Length];
			ms.Read(tmptxt,0,(int)ms.Length);
		}
		return tmptxt;
	}

#region  比赛
	public matchVersion GetMatchConfig(int gameid)
	{
		matchVersion ver = new matchVersion ();
		// SaveMatchConfig writes download/{tag}.json, so the two meet when the tag is
		// "matchConfig_" plus the game id. A missing file gives a matchVersion with a null ver.
		string path = Path.Combine (HotVersionData.GameDataPath, "download/" + string.Format("matchConfig_{0}.json",gameid));
		if (File.Exists (path)) {
			using(StreamReader sr = File.OpenText(path)){
				string jsontext = sr.ReadToEnd();
				ver = JsonMapper.ToObject<matchVersion>(jsontext);
			}
		}
		
		return ver;
		
	}
	
	public void SaveMatchConfig( string tag,MyJson.JsonNode_Object jsObj)
	{
		string val = jsObj.ToString ();
		byte[] vars = System.Text.Encoding.UTF8.GetBytes (val);
		string filepath = Path.Combine (HotVersionData.GameDataPath, "download/" + string.Format("{0}.json",tag));
		FileInfo file = new FileInfo (filepath);
		if(!Directory.Exists(file.Directory.FullName))
		{
			Directory.CreateDirectory(file.Directory.FullName);
		}
		using (FileStream fs = File.Open(filepath, FileMode.Create, FileAccess.Write)) {
			fs.Write (vars, 0, vars.Length);
		}
	}

	public void GetHttpTexture(string url, ActionActive act, onTextureDownload onload)
	{
		// An empty or null url is answered at once with a null texture and an empty tag.
		if(string.IsNullOrEmpty(url))
		{
			onload(null,string.Empty);
			return;
		}
		// The URL's MD5 names both the memory-cache key and the download/{hash}.0 file, so one URL
		// maps to one cached image.
		string tmpTexName = GameMath.getMd5Hash(url);
		Texture2D tmpTex2D = GetTexture_dl(tmpTexName);
		if(tmpTex2D != null)
		{
			onload(tmpTex2D,tmpTexName);
			return;
		}
		// act runs only when a network fetch is needed, after both caches missed.
		if(act != null)
		{
			act();
		}
		HttpHelper.Self.GetHttpRes(url, tmpTexName, delegate(WWW www, string tag) {
			if(string.IsNullOrEmpty(www.error))
			{
				// Bodies under 20 bytes count as failed and are neither saved nor cached.
				if(www.bytes.Length < 20)
				{
					onload(null,string.Empty);
					return;
				}
				// Saving first lets GetTexture_dl build and cache the texture through its usual
				// disk path.
				Self.SaveTexture_dl(www,tmpTexName);
				tmpTex2D = GetTexture_dl(tmpTexName);
				onload(tmpTex2D,tmpTexName);
			}else{
				onload(null,string.Empty);
			}
		});
	}
#endregion
}
