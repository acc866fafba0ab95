using System.Threading;

/// <summary>
/// Fetches a page synchronously: the calling thread blocks on DoneEvent while the response is read
/// on thread-pool callbacks.
/// </summary>
internal class PageDownloader
{
	private const int BufferSize = 1024;

	private const int TimeoutMs = 15000;

	private static System.Action<string> callback;

	public static ManualResetEvent DoneEvent = new ManualResetEvent(false);

	public PageDownloader()
	{
	}

	/// <summary>
	/// timedOut is false when the request's wait handle signals first, so a request that completed
	/// in time is not aborted.
	/// </summary>
	private static void OnTimeout(object state, bool timedOut)
	{
		if (timedOut)
		{
			System.Net.HttpWebRequest httpWebRequest = state as System.Net.HttpWebRequest;
			if (httpWebRequest != null)
			{
				httpWebRequest.Abort();
			}
		}
	}

	public static void FetchPage(string url, System.Action<string> onComplete)
	{
		try
		{
			System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);

			WebFetchState fetchState = new WebFetchState();
			fetchState.HttpRequest = request;
			// The event is shared by every fetch, so it is unset before this one starts.
			DoneEvent.Reset();
			System.IAsyncResult asyncResult = request.BeginGetResponse(OnResponse, fetchState);
			// Runs OnTimeout once (executeOnlyOnce is true); if the request has not completed
			// within 15000 ms, the request is aborted.
			System.Threading.ThreadPool.RegisterWaitForSingleObject(asyncResult.AsyncWaitHandle, OnTimeout, request, TimeoutMs, true);
			callback = onComplete;
			// Released by OnRead at end of stream or on a failed read, or by OnResponse on a
			// WebException.
			DoneEvent.WaitOne();
			// No response is there when the connection failed; the text then holds the failure.
			fetchState.HttpResponse?.Close();
			callback(fetchState.TextBuilder.ToString());
		}
		catch (System.Net.WebException exception)
		{
			onComplete("Connecting to server failed.\nMessage: " + exception.Message);
		}
		catch (System.Exception ex)
		{
			onComplete("Check server status failed.\nMessage: " + ex.Message + "\nInner Message: " + (ex.InnerException != null ? ex.InnerException.Message : string.Empty));
		}
	}

	private static void OnResponse(System.IAsyncResult result)
	{
		try
		{
			WebFetchState fetchState = (WebFetchState)result.AsyncState;
			System.Net.HttpWebRequest request = fetchState.HttpRequest;
			fetchState.HttpResponse = (System.Net.HttpWebResponse)request.EndGetResponse(result);
			System.IO.Stream responseStream = fetchState.HttpResponse.GetResponseStream();
			fetchState.ResponseStream = responseStream;
			responseStream.BeginRead(fetchState.Buffer, 0, BufferSize, OnRead, fetchState);
			return;
		}
		catch (System.Net.WebException exception)
		{
			((WebFetchState)result.AsyncState).TextBuilder.Append("Connecting to server failed.\nMessage: " + exception.Message);
			DoneEvent.Set();
			return;
		}
	}

	private static void OnRead(System.IAsyncResult result)
	{
		try
		{
			WebFetchState fetchState = (WebFetchState)result.AsyncState;
			System.IO.Stream responseStream = fetchState.ResponseStream;
			int bytesRead = responseStream.EndRead(result);
			// A read of zero bytes marks end of stream; only then is the stream closed and the
			// waiting caller released.
			if (bytesRead > 0)
			{
				// Each chunk of up to 1024 bytes is decoded as UTF-8 and appended; the decoder keeps a
				// character split across two chunks.
				char[] chars = new char[BufferSize];
				fetchState.TextBuilder.Append(chars, 0, fetchState.TextDecoder.GetChars(fetchState.Buffer, 0, bytesRead, chars, 0));
				responseStream.BeginRead(fetchState.Buffer, 0, BufferSize, OnRead, fetchState);
			}
			else
			{
				responseStream.Close();
				DoneEvent.Set();
			}
		}
		catch (System.Net.WebException ex)
		{
			UnityEngine.Debug.LogError(string.Format("ReadCallBack Exception raised!\nMessage: {0}\nStatus: {1}", ex.Message, ex.Status));
			DoneEvent.Set();
		}
		catch (System.Exception)
		{
			// Any other failed read releases the waiting caller too.
			DoneEvent.Set();
		}
	}
}
