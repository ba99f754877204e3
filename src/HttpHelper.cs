/*
 * Queues HTTP GET requests and runs at most five at once from the Unity frame loop. Each request's
 * callback gets the finished WWW and its tag. GetHttpRes only enqueues, and Update starts the work
 * and delivers the results, so callbacks run on the main thread. Self is set in Awake, so callers
 * need the component to be awake first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public delegate void onHttpDownload(WWW www,string tag);

public class downTask
{
	public string url;
	public string tag;
	public onHttpDownload onload;

	public downTask(string url,string tag,onHttpDownload onload)
	{
		this.url = url;
		this.tag = tag;
		this.onload = onload;

	}
}

public class HttpDownRun
{
	public WWW www;
	public downTask task;

	public HttpDownRun(downTask task)
	{
		this.task = task;
		this.www = new WWW (task.url);
	}
}

public class HttpHelper:MonoBehaviour
{
	private static HttpHelper self = null;
	public static HttpHelper Self
	{
		get{
			return self;
		}
	}

	private int cnMaxTask = 5;
	private Queue<downTask> waitTask = new Queue<downTask>();
	private List<HttpDownRun> currTask = new List<HttpDownRun> ();

	public void GetHttpRes(string url,string tag, onHttpDownload onload)
	{
		waitTask.Enqueue (new downTask (url,tag,onload));
	}

	void Awake()
	{
		self = this;
	}

	void Update()
	{
		// Only one waiting task is admitted per frame, so a burst of requests starts over several
		// frames.
		if (currTask.Count < cnMaxTask && waitTask.Count > 0)
		{
			currTask.Insert(0, new HttpDownRun(waitTask.Dequeue()));
		}
		int cnCurr = currTask.Count;
		// Walking backwards lets RemoveAt drop a finished task without skipping another. A
		// callback that throws is logged, and its task is still removed.
		for (int i = cnCurr - 1; i > -1; i--) {
			if (currTask[i].www.isDone)
			{
				try{
					currTask[i].task.onload(currTask[i].www,currTask[i].task.tag);
				}catch(System.Exception e){
					Debug.LogError(e);
				}
				currTask.RemoveAt(i);
			}
		}
	}
}
