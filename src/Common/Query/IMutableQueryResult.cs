/*
 * The write side of a query, where a resolver stores its answer.
 */
namespace Common.Query
{
	public interface IMutableQueryResult
	{
		void Set(object value);
	}
}
