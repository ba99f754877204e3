/*
 * Sends oneForm requests as coroutines on the behaviour given to Init, trying each url in order
 * until one answers without error. POST requests carry cmd, scmd and the fields in a form, while
 * GET requests append them as a query string. When the loop ends, the request's own callback runs,
 * or, if it has none, the handler registered under "cmd_scmd". If neither exists, nothing is
 * called. Init must run before SendHttpMessage.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public enum HttpForm
{
	GET,
	POST
}

public enum HttpRet
{
	STRING
}

public delegate void onHttpMessage(oneForm msg);

/// <summary>
/// One request to the game's HTTP server: cmd, scmd and the added fields, sent to the first url
/// that answers. Return holds the answer, or null when no url answered.
/// </summary>
public class oneForm
{
	public int cmd;
	public int scmd;
	public onHttpMessage callback;
	public string[] urls;
	public int form;
	public HttpRet ret;
	public List<KeyValuePair<string,string>> fields = new List<KeyValuePair<string, string>>();
	public WWW Return = null;

	public oneForm(int cmd, int scmd, onHttpMessage callback, string[] urls, int form = (int)HttpForm.POST, HttpRet ret = HttpRet.STRING)
	{
		this.cmd = cmd;
		this.scmd = scmd;
		this.callback = callback;
		this.urls = urls;
		this.form = form;
		this.ret = ret;
	}

	public void ADDField(string name, string value)
	{
		fields.Add(new KeyValuePair<string, string>(name, value));
	}
}

public class HttpManager
{
	private static MonoBehaviour runner = null;

	/// <summary>
	/// 没有回调时,按cmd_scmd交给处理函数
	/// </summary>
	private static Dictionary<string,onHttpMessage> handlers = new Dictionary<string, onHttpMessage>()
	{
		{"10000_11", UserAccountSys.CallBack_InitAccountSys},
		{"10000_5", UserAccountSys.CallBack_ModifyNick},
		{"10000_7", UserAccountSys.CallBack_BindingPhoneNumber},
		{"10000_8", UserAccountSys.CallBack_RealNameAuthentication},
		{"10000_9", UserAccountSys.CallBack_ChangePassword},
		{"10000_10", UserAccountSys.CallBack_UnBindingPhoneNumber},
		{"10002_113", ShareManage.Http_Deal_10002_113},
	};

	/// <summary>
	/// The behaviour that runs the request coroutines.
	/// </summary>
	public static void Init(MonoBehaviour mb)
	{
		runner = mb;
	}

	public static void SendHttpMessage(oneForm msg)
	{
		runner.StartCoroutine(ieSend(msg));
	}

	static IEnumerator ieSend(oneForm msg)
	{
		foreach (string url in msg.urls)
		{
			WWW www;
			if (msg.form == (int)HttpForm.POST)
			{
				WWWForm wf = new WWWForm();
				wf.AddField("cmd", msg.cmd.ToString());
				wf.AddField("scmd", msg.scmd.ToString());
				foreach (KeyValuePair<string,string> kv in msg.fields)
				{
					wf.AddField(kv.Key, kv.Value);
				}
				www = new WWW(url, wf);
			}else{
				// cmd and scmd are numbers and need no escaping, so cmd 10000 with scmd 5 gives
				// "cmd=10000&scmd=5".
				string query = "cmd=" + msg.cmd + "&scmd=" + msg.scmd;
				foreach (KeyValuePair<string,string> kv in msg.fields)
				{
					query += "&" + Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value);
				}
				// A url that already has a query gets the rest joined with & rather than a second
				// ?.
				www = new WWW(url + (url.Contains("?") ? "&" : "?") + query);
			}
			yield return www;
			if (string.IsNullOrEmpty(www.error))
			{
				// Return is set only on success. If every url fails it stays null, but the handler
				// below still runs.
				msg.Return = www;
				break;
			}
			Debug.LogError("url = " + url + " err = " + www.error);
		}
		onHttpMessage deal = msg.callback;
		if (deal == null)
		{
			// For example, key "10000_5" selects UserAccountSys.CallBack_ModifyNick; an
			// unregistered key leaves deal null.
			handlers.TryGetValue(msg.cmd + "_" + msg.scmd, out deal);
		}
		if (deal != null)
		{
			deal(msg);
		}
	}
}
