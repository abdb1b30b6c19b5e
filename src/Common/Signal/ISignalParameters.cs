/*
 * A read-only view of a signal's parameters, handed to its listeners.
 */
namespace Common.Signal
{
	public interface ISignalParameters
	{
		object GetParameter(string name);

		bool HasParameter(string name);
	}
}
