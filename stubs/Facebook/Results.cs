// Stand-in for the Facebook SDK's result types (Facebook.Unity IResult, ILoginResult, IGraphResult,
// IAppRequestResult): the members the game reads, filled by the FB stand-in.
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook.Unity
{
	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IGraphResult : IResult
	{
		IList<object> ResultList { get; }
		Texture2D Texture { get; }
	}

	public interface IAppRequestResult : IResult
	{
		string RequestID { get; }
		IEnumerable<string> To { get; }
	}

	internal class FBResult : ILoginResult, IGraphResult, IAppRequestResult
	{
		public string Error { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
		public string RawResult { get; set; }
		public bool Cancelled { get; set; }
		public AccessToken AccessToken { get; set; }
		public IList<object> ResultList { get; set; }
		public Texture2D Texture { get; set; }
		public string RequestID { get; set; }
		public IEnumerable<string> To { get; set; }

		public static FBResult Ok (Dictionary<string, object> answer)
		{
			return new FBResult { ResultDictionary = answer, RawResult = Json.Serialize (answer) };
		}

		public static FBResult Failed (string error)
		{
			FBResult r = Ok (new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", error } } } });
			r.Error = error;
			return r;
		}
	}
}
