// Stand-in for the Unity engine (not the real one): WWW downloads over http and file URLs on a
// background task; error is set when the request fails or the answer is not 2xx.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient();
		private Task task;

		public string url;
		public string error;
		public byte[] bytes = new byte[0];

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			task = Task.Run(() => Load(form));
		}

		public bool isDone
		{
			get { return task.IsCompleted; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		private async Task Load(WWWForm form)
		{
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile)
				{
					bytes = File.ReadAllBytes(uri.LocalPath);
					return;
				}
				using (HttpResponseMessage answer = form == null ? await client.GetAsync(uri)
					: await client.PostAsync(uri, new FormUrlEncodedContent(form.fields)))
				{
					byte[] body = await answer.Content.ReadAsByteArrayAsync();
					if (answer.IsSuccessStatusCode)
					{
						bytes = body;
					}
					else
					{
						error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
	}
}
