// Stand-in for the Unity engine's networking, real: WWWForm builds a url-encoded or multipart
// body, UnityWebRequest posts it with HttpClient in the background, and SendWebRequest hands back
// an AsyncOperation that a coroutine waits on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		internal readonly List<KeyValuePair<string, byte[]>> m_files = new List<KeyValuePair<string, byte[]>>();
		public void AddField(string fieldName, string value) => m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
		public void AddBinaryData(string fieldName, byte[] contents) => m_files.Add(new KeyValuePair<string, byte[]>(fieldName, contents));

		internal HttpContent ToContent()
		{
			if (m_files.Count == 0) return new FormUrlEncodedContent(m_fields);
			var multipart = new MultipartFormDataContent();
			foreach (var field in m_fields) multipart.Add(new StringContent(field.Value), field.Key);
			foreach (var file in m_files) multipart.Add(new ByteArrayContent(file.Value), file.Key, file.Key + ".dat");
			return multipart;
		}
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		public string text { get; internal set; }
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal Task m_task;
		public override bool isDone { get => m_task.IsCompleted; internal set { } }
	}

	public class UnityWebRequest : IDisposable
	{
		/// <summary>
		/// Every request shares one client with a ten-second timeout. When a request runs past it,
		/// the TaskCanceledException lands in Send's catch and is reported as a network error.
		/// Unity's default timeout of 0 means no timeout.
		/// </summary>
		static readonly HttpClient s_client = new HttpClient(new HttpClientHandler { UseCookies = false }) { Timeout = TimeSpan.FromSeconds(10) };
		readonly HttpRequestMessage m_request;
		HttpResponseMessage m_response;

		UnityWebRequest(string url, HttpContent content) { m_request = new HttpRequestMessage(HttpMethod.Post, url) { Content = content }; }

		public static UnityWebRequest Post(string url, WWWForm form) => new UnityWebRequest(url, form.ToContent());

		public DownloadHandler downloadHandler { get; } = new DownloadHandler();
		public bool isNetworkError { get; private set; }
		public bool isHttpError => responseCode >= 400;
		public long responseCode { get; private set; }
		public string error { get; private set; }

		public void SetRequestHeader(string name, string value) => m_request.Headers.TryAddWithoutValidation(name, value);

		public string GetResponseHeader(string name)
		{
			if (m_response == null) return null;
			if (m_response.Headers.TryGetValues(name, out IEnumerable<string> values)) return string.Join(", ", values);
			return m_response.Content.Headers.TryGetValues(name, out values) ? string.Join(", ", values) : null;
		}

		public UnityWebRequestAsyncOperation SendWebRequest() => new UnityWebRequestAsyncOperation { m_task = Send() };

		async Task Send()
		{
			try
			{
				m_response = await s_client.SendAsync(m_request).ConfigureAwait(false);
				responseCode = (long)m_response.StatusCode;
				downloadHandler.text = await m_response.Content.ReadAsStringAsync().ConfigureAwait(false);
				if (isHttpError) error = "HTTP/1.1 " + responseCode + " " + m_response.ReasonPhrase;
			}
			catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is InvalidOperationException)
			{
				isNetworkError = true;
				error = e.Message;
			}
		}

		public void Dispose() { m_request.Dispose(); m_response?.Dispose(); }
	}
}
