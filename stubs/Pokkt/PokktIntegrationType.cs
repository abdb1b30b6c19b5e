// Stand-in for the Pokkt video-ad kit's integration types.
namespace Pokkt
{
	public enum PokktIntegrationType
	{
		INTEGRATION_TYPE_ALL
	}
}
