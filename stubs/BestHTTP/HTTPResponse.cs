// Stand-in for the BestHTTP kit's response: the status code and the body as text.
namespace BestHTTP
{
	public class HTTPResponse
	{
		public int StatusCode { get; private set; }
		public string DataAsText { get; private set; }

		public HTTPResponse(int statusCode, string dataAsText)
		{
			StatusCode = statusCode;
			DataAsText = dataAsText;
		}
	}
}
