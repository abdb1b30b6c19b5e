// Stand-in for the Pokkt video-ad kit's configuration: keeps the integration type, security key and application id.
namespace Pokkt
{
	public class PokktConfig
	{
		public PokktIntegrationType IntegrationType { get; private set; }
		public string SecurityKey { get; private set; }
		public string ApplicationId { get; private set; }

		public void setIntegrationType(PokktIntegrationType integrationType)
		{
			IntegrationType = integrationType;
		}

		public void setSecurityKey(string securityKey)
		{
			SecurityKey = securityKey;
		}

		public void setApplicationId(string applicationId)
		{
			ApplicationId = applicationId;
		}
	}
}
