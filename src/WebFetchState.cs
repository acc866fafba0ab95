/// <summary>
/// The state of one asynchronous page fetch, handed from callback to callback.
/// </summary>
internal class WebFetchState
{
	public System.Net.HttpWebRequest HttpRequest;
	public System.Net.HttpWebResponse HttpResponse;
	public System.IO.Stream ResponseStream;
	public byte[] Buffer = new byte[1024];
	public System.Text.StringBuilder TextBuilder = new System.Text.StringBuilder();
	public System.Text.Decoder TextDecoder = System.Text.Encoding.UTF8.GetDecoder();
}
