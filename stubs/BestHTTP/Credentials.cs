// Stand-in for the BestHTTP kit's credentials: a user name and password sent as basic auth.
namespace BestHTTP.Authentication
{
	public class Credentials
	{
		public string UserName { get; private set; }
		public string Password { get; private set; }

		public Credentials(string userName, string password)
		{
			UserName = userName;
			Password = password;
		}
	}
}
