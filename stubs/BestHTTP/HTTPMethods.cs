// Stand-in for the BestHTTP kit's request methods.
namespace BestHTTP
{
	public enum HTTPMethods
	{
		Get,
		Head,
		Post,
		Put,
		Delete,
		Patch
	}
}
