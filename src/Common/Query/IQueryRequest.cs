/*
 * The read side of a query, holding named parameters that are null when absent.
 */
namespace Common.Query
{
	public interface IQueryRequest
	{
		void AddParameter(string name, object value);

		object GetParameter(string name);
	}
}
