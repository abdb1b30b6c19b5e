/*
 * Keeps a static table of resolvers keyed by query id. Start creates the one pending request.
 * Complete takes that request, clears it, runs the resolver registered for its id and casts
 * whatever the resolver stored to T. Query<T> does Start and Complete in one call for queries
 * without parameters.
 */
using System.Collections.Generic;

namespace Common.Query
{
	/// <summary>
	/// Answers named queries through registered resolvers. A query with parameters is made with
	/// Start, then AddParameter on the request, then Complete.
	/// </summary>
	public static class QuerySystem
	{
		public delegate void QueryResolver(IQueryRequest request, IMutableQueryResult result);

		/// <summary>
		/// One object is both the request and the result, so the resolver receives it twice through
		/// two views.
		/// </summary>
		private class Request : IQueryRequest, IMutableQueryResult
		{
			private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

			public Request(string id)
			{
				Id = id;
			}

			public string Id { get; private set; }

			public object Result { get; private set; }

			public void AddParameter(string name, object value)
			{
				parameters[name] = value;
			}

			public object GetParameter(string name)
			{
				object value;
				// A parameter that was never added reads as null.
				return parameters.TryGetValue(name, out value) ? value : null;
			}

			public void Set(object value)
			{
				Result = value;
			}
		}

		private static readonly Dictionary<string, QueryResolver> resolvers = new Dictionary<string, QueryResolver>();
		/// <summary>
		/// Only one request can be pending, so calling Start again before Complete discards the
		/// earlier request and its parameters.
		/// </summary>
		private static Request pending;

		/// <summary>
		/// A resolver registered again under the same id replaces the earlier one.
		/// </summary>
		public static void RegisterResolver(string id, QueryResolver resolver)
		{
			Assertion.AssertNotEmpty(id);
			Assertion.AssertNotNull(resolver);
			resolvers[id] = resolver;
		}

		public static void RemoveResolver(string id)
		{
			resolvers.Remove(id);
		}

		public static bool HasResolver(string id)
		{
			return resolvers.ContainsKey(id);
		}

		public static T Query<T>(string id)
		{
			Start(id);
			return Complete<T>();
		}

		public static IQueryRequest Start(string id)
		{
			pending = new Request(id);
			return pending;
		}

		public static T Complete<T>()
		{
			Assertion.AssertNotNull(pending, "Complete without Start");
			Request request = pending;
			// Pending is cleared before the resolver runs, so a resolver may make queries of its
			// own.
			pending = null;

			QueryResolver resolver;
			Assertion.Assert(resolvers.TryGetValue(request.Id, out resolver), "No resolver for query " + request.Id);
			resolver(request, request);

			// A resolver that never calls Set yields default(T); for example, Query<int> gives 0.
			// A stored value of another type throws InvalidCastException, including a boxed int
			// read as float.
			return request.Result == null ? default(T) : (T)request.Result;
		}
	}
}
