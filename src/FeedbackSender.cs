/*
 * Posts a multipart/form-data request of text fields and JPEG screenshots, blocks the calling
 * thread until the exchange ends, then passes the server's reply or a failure message to the
 * callback. SendFeedback builds the whole body in memory, starts the request-stream fetch and
 * waits on DoneEvent. OnRequestStream writes the body and starts the response, and OnResponse
 * reads it; each failure path there sets the event. Each asynchronous step has a 30-second timer
 * that aborts the request. The body, the callback and the event are static and shared by all
 * calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;

internal class FeedbackSender
{
	/// <summary>
	/// Keeps the encoded body as ordered chunks, so its exact byte length can be set before any
	/// byte is written.
	/// </summary>
	public class MultipartBody
	{
		private static System.Func<byte[], int> lengthSelector;

		private LinkedList<byte[]> chunks = new LinkedList<byte[]>();

		public void Append(byte[] data)
		{
			chunks.AddLast(data);
		}

		public int TotalLength
		{
			get
			{
                if (lengthSelector == null)
                {
                    // The delegate is created once and kept in a static field.
                    lengthSelector = new System.Func<byte[], int>(GetLength);
                }
                return chunks.Sum(lengthSelector);
			}
		}

		public void WriteTo(System.IO.Stream stream)
		{
			foreach (byte[] item in chunks)
			{
				stream.Write(item, 0, item.Length);
			}
		}

		private static int GetLength(byte[] chunk)
		{
			return chunk.Length;
		}
	}

	private const int BufferSize = 1024;

	private const int TimeoutMs = 30000;

	private static MultipartBody body;

	private static System.Action<string> callback;

	public static ManualResetEvent DoneEvent = new ManualResetEvent(false);

	public FeedbackSender()
	{
	}

	/// <summary>
	/// Aborts only on a real timeout; this makes the pending End call throw, so the callback's
	/// catch reports the failure and sets the event.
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

	public static void SendFeedback(string url, IList<byte[]> screenshots, System.Collections.Specialized.NameValueCollection fields, System.Action<string> onComplete)
	{
		try
		{
			
			// Set before anything can throw, so the catch blocks below can report through it.
			callback = onComplete;
			string boundary = "----------------------------" + System.DateTime.Now.Ticks.ToString("x");
			System.Net.HttpWebRequest httpWebRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
			httpWebRequest.ContentType = "multipart/form-data; boundary=" + boundary;
			httpWebRequest.Method = "POST";
			httpWebRequest.KeepAlive = true;
			body = new MultipartBody();
			// Each part begins with CRLF and then the delimiter, so the body opens with a CRLF.
			string fieldTemplate = "\r\n--" + boundary + "\r\nContent-Disposition: form-data; name=\"{0}\";\r\n\r\n{1}";
			foreach (string item in fields.Keys)
			{
				string fieldPart = string.Format(fieldTemplate, item, fields[item]);
				byte[] fieldBytes = System.Text.Encoding.UTF8.GetBytes(fieldPart);
				body.Append(fieldBytes);
			}
			string fileTemplate = "\r\n--" + boundary + "\r\nContent-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: image/jpeg\r\n\r\n";
			int screenshotIndex = 0;
			foreach (byte[] screenshot in screenshots)
			{
				// All screenshots share the field name "upfile" and are numbered screenshot_0.jpg,
				// screenshot_1.jpg and so on.
				string fileHeader = string.Format(fileTemplate, "upfile", "screenshot_" + screenshotIndex + ".jpg");
				byte[] headerBytes = System.Text.Encoding.UTF8.GetBytes(fileHeader);
				body.Append(headerBytes);
				body.Append(screenshot);
				screenshotIndex++;
			}
			// The closing delimiter ends with two extra dashes.
			body.Append(System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "--"));
			httpWebRequest.ContentLength = body.TotalLength;
			WebFetchState fetchState = new WebFetchState();
			fetchState.HttpRequest = httpWebRequest;
			// The event is shared by every send, so it is unset before this one starts.
			DoneEvent.Reset();
			System.IAsyncResult asyncResult = httpWebRequest.BeginGetRequestStream(OnRequestStream, fetchState);
			System.Threading.ThreadPool.RegisterWaitForSingleObject(asyncResult.AsyncWaitHandle, OnTimeout, httpWebRequest, TimeoutMs, true);
			callback = onComplete;
			// Waits until OnRequestStream or OnResponse sets the event; the text then holds the
			// reply or the failure message.
			DoneEvent.WaitOne();
			callback(fetchState.TextBuilder.ToString());

		}
		catch (System.Net.WebException ex)
		{
			// These catches cover failures on this thread before the wait, such as creating the
			// request or building the body.
			callback("Connection to server failed.\nMessage: " + ex.Message);
		}
		catch (System.Exception ex)
		{
			callback("Sending feedback failed.\nMessage: " + ex.Message);
		}
	}

	private static void OnRequestStream(System.IAsyncResult result)
	{
		try
		{
			WebFetchState fetchState = (WebFetchState)result.AsyncState;
			System.Net.HttpWebRequest request = fetchState.HttpRequest;
			System.IO.Stream requestStream = request.EndGetRequestStream(result);
			using (System.IO.Stream stream = requestStream)
			{
				body.WriteTo(stream);
				stream.Close();
			}
			// The response wait has its own timeout, so a server that never answers is aborted too.
			System.IAsyncResult responseResult = request.BeginGetResponse(OnResponse, fetchState);
			System.Threading.ThreadPool.RegisterWaitForSingleObject(responseResult.AsyncWaitHandle, OnTimeout, request, TimeoutMs, true);
		}
		catch (System.Exception ex)
		{
			((WebFetchState)result.AsyncState).TextBuilder.Append("Sending feedback failed.\nMessage: " + ex.Message);
			DoneEvent.Set();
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
			System.IO.StreamReader streamReader = new System.IO.StreamReader(responseStream);
			// Clears the builder so only the server's reply reaches the caller.
			fetchState.TextBuilder.Length = 0;
			string text = streamReader.ReadToEnd();
			fetchState.TextBuilder.Append(text);
			UnityEngine.Debug.Log("Response: " + text);
			responseStream.Close();
			streamReader.Close();
			fetchState.HttpResponse.Close();
		}
		catch (System.Exception ex)
		{
			// The caller gets the failure in place of a response, and the response is closed.
			WebFetchState failedState = (WebFetchState)result.AsyncState;
			failedState.TextBuilder.Append("Sending feedback failed.\nMessage: " + ex.Message);
			failedState.HttpResponse?.Close();
		}
		// Set after success and after failure, so SendFeedback is released once this callback
		// ends.
		DoneEvent.Set();
	}
}
