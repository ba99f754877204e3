/*
 * Shares content through PacketInfo.CallShare, using templates in ShareData that
 * Http_Deal_10002_113 fills from the server reply. OnClickShare looks up a template by index,
 * formats the title and text, and passes the template's share type to Share. Type 2 captures the
 * screen at the end of a frame and stamps an icon near the bottom-right corner. It then encodes
 * the image as JPEG to a file and shares that file path. Other types pass the icon URL straight
 * through.
 */
using UnityEngine;
using LitJson;
using System.IO;
using System.Collections;
using System.Collections.Generic;

//分享
public class ShareManage
{
	/// <summary>
	/// Set while a screenshot share is in progress, and a second type-2 request meanwhile is
	/// dropped. Only saveJpg clears it.
	/// </summary>
	private bool lockShare;
	private string imgPath = string.Empty;
	private int imgWidth = 64;
	private int imgHeight = 64;
	/// <summary>
	/// Icon pixels are kept after the first successful download. Later screenshot shares reuse them
	/// with imgWidth and imgHeight and do not fetch imgurl again.
	/// </summary>
	private Color[] imgOther;
	public static ShareData ShareData;

	private static ShareManage self = null;
	public static ShareManage Self
	{
		get{
			if(self == null)
			{
				self = new ShareManage();
			}
			return self;
		}
	}

	private ShareManage()
	{
		imgPath = Application.persistentDataPath + "/shareImg.png";
	}

	public void Share(int id,int state,string title, string text, string imgurl, string url)
	{
		VelnetraSDK.Self.StartCoroutine(ieShare(id,state,title,text,imgurl,url));
	}

	IEnumerator ieShare(int id,int state,string title, string text, string imgurl, string url)
	{
		int imgleft = 0;
		int imgBottom = 0;
		int board = 20; //离右侧和底部的距离
		if(state == 2) //截图分享
		{
			if(lockShare)
			{
				yield break;
			}
			lockShare = true;
			// ReadPixels needs the frame fully rendered, hence the wait for the end of the frame.
			yield return new WaitForEndOfFrame();
			int width = Screen.width;
			int height = Screen.height;
			Texture2D tex = new Texture2D (width, height, TextureFormat.RGB24, false);
			tex.ReadPixels (new Rect (0, 0, width, height), 0, 0, true);
			if(imgOther == null)
			{
				// If the icon cannot be loaded, the screenshot is still saved and shared without
				// it.
				ResManage.Self.GetHttpTexture(imgurl,null,delegate(Texture2D img, string tag) {
					if(img != null)
					{
						imgWidth = img.width;
						imgHeight = img.height;
						imgOther = img.GetPixels();
						// Example: a 1920-wide screen and a 64-wide icon give imgleft 1920 - (64 +
						// 20) = 1836 and imgBottom 20.
						imgleft = width - (imgWidth + board);
						imgBottom = board;
						tex.SetPixels(imgleft,imgBottom,imgWidth,imgHeight,imgOther);
					}
					VelnetraSDK.Self.StartCoroutine(saveJpg(tex,width,height,id,state,title,text,imgurl,url));
				});
			}else{
				imgleft = width - (imgWidth + board);
				imgBottom = board;
				tex.SetPixels(imgleft,imgBottom,imgWidth,imgHeight,imgOther);
				VelnetraSDK.Self.StartCoroutine(saveJpg(tex,width,height,id,state,title,text,imgurl,url));
			}
		}else{
			PacketInfo.CallShare(id,state,title,text,imgurl,url);
		}
	}

	private IEnumerator saveJpg(Texture2D tex,int width,int height, int id, int state,string title, string text, string imgurl, string url)
	{
		// The pixels are copied into the encoder before the texture is destroyed. The loop then
		// yields every frame until the encoder reports done.
		JPGEncoder je = new JPGEncoder (tex.GetPixels(), width, height, 20f);
		Object.Destroy(tex);
		je.doEncoding ();
		while (!je.isDone) {
			yield return 1;
		}
		byte[] imagebytes = je.GetBytes();
		File.WriteAllBytes(imgPath, imagebytes);
		lockShare = false;

		// For screenshot shares, the saved file path takes the place of imgurl.
		PacketInfo.CallShare(id,state,title,text,imgPath,url);
	}

	/// <summary>
	/// Returns false until ShareData and its list are loaded, and for any index not in the list.
	/// </summary>
	static public bool GetCanShare(int key)
	{
		if(ShareData == null)
		{
			return false;
		}
		if(ShareData.list == null)
		{
			return false;
		}
		return ShareData.list.ContainsKey(key);
	}

	static public void Http_Send_10002_113()
	{
		oneForm msg = new oneForm(10002,113,null,Global_Variable.links_list.HttpUrl,
		                          (int)HttpForm.GET,HttpRet.STRING);
		HttpManager.SendHttpMessage(msg);
	}
	
	static public void Http_Deal_10002_113(oneForm msg)
	{
		if(msg.Return == null)
		{
			return;
		}
		HttpData data = new HttpData();
		// Only status 0 replaces ShareData. Any other status, or a null reply, keeps the previous
		// templates.
		data.Unserialized(msg.Return.text);
		if(data.status == 0)
		{
			ShareData = new ShareData();
			ShareData.Unserialized(data.data);
		}
	}

	static string GetText(int idx, string mingc, string guangka,string roomNum,string gname="",int jushu=0, string difen="")
    {
		string GameName = string.Empty;
		string matchname = string.Empty;
		if(gname.Equals(string.Empty))
		{
			if(Config.currGameConfig != null)
			{
				GameName = Config.currGameConfig.gameName;
			}
		}else{
			GameName = gname;
		}

        if (Global_Variable.CurrMatchInfo != null)
        {
            matchname = Global_Variable.CurrMatchInfo.matchName;
        }

		// Placeholders are positional: {0} game name, {1} match name, {2} mingc, {3} guangka, {4}
		// roomNum, {5} jushu, {6} difen. The game name is gname if given, else the current game
		// config's name, else empty.
		return string.Format(
            ShareData.list[idx].tips,
            GameName,
            matchname,
			mingc,
			guangka,
			roomNum,
			jushu,
			difen);
	}

	static string GetTitle(int idx, string mingc, string guangka,string roomNum,string gname="",int jushu=0, string difen="")
	{
		string GameName = string.Empty;
		string matchname = string.Empty;
		if(gname.Equals(string.Empty))
		{
			if(Config.currGameConfig != null)
			{
				GameName = Config.currGameConfig.gameName;
			}
		}else{
			GameName = gname;
		}
		if (Global_Variable.CurrMatchInfo != null)
		{
			matchname = Global_Variable.CurrMatchInfo.matchName;
		}

		return string.Format(
			ShareData.list[idx].title,
			GameName,
			matchname,
			mingc,
			guangka,
			roomNum,
			jushu,
			difen);
	}
	
	#region 触发分享点击事件
	static public void OnClickShare(int idx, string mingc, string guangka,string roomNum, string gname = "",string url = "",int jushu =0, string difen = "")
	{
		if(GetCanShare(idx))
		{
			//邀请好友分享特殊处理
			if(idx == 5)
			{
				// If either value is missing, jushu becomes BF_max_ju, and difen gets a currency
				// suffix for BF_coin_type 2 or 3. Other coin types leave difen as it was passed.
				if(jushu == 0 || string.IsNullOrEmpty(difen))
				{
					jushu = Global_Variable.CurrMatchInfo.BF_max_ju;
					if(Global_Variable.CurrMatchInfo.BF_coin_type == 2)
						difen = Global_Variable.Int2Str2(Global_Variable.CurrMatchInfo.BF_dijin) + "金币";
					else if(Global_Variable.CurrMatchInfo.BF_coin_type == 3)
						difen = Global_Variable.Int2Str2(Global_Variable.CurrMatchInfo.BF_dijin) + "积分";
				}
			}
			int state = ShareData.list[idx].stype;
			string title = GetTitle(idx, mingc, guangka,roomNum,gname,jushu,difen);
			string text = GetText (idx, mingc, guangka,roomNum,gname,jushu,difen);
			string imgurl = ShareData.list[idx].icon;
			//如果弹框链接不为空，则传递改链接
			string link = url!=string.Empty?url:ShareData.list[idx].link;
			Self.Share (idx,state, title, text, imgurl, link);
		}
	}
	#endregion
}
