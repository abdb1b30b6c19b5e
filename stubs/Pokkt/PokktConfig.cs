// Stand-in for the Pokkt video-ad kit's configuration: keeps the application id; the integration type and security key are taken and not read.
namespace Pokkt
{
	public class PokktConfig
	{
		public string ApplicationId { get; private set; }

		public void setIntegrationType(PokktIntegrationType integrationType)
		{
		}

		public void setSecurityKey(string securityKey)
		{
		}

		public void setApplicationId(string applicationId)
		{
			ApplicationId = applicationId;
		}
	}
}
