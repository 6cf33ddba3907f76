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
		string RawResult { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
		Texture2D Texture { get; }
	}

	public interface IAppRequestResult : IResult
	{
	}

	internal class FBResult : ILoginResult, IGraphResult, IAppRequestResult
	{
		public string Error { get; set; }
		public string RawResult { get; set; }
		public Texture2D Texture { get; set; }

		public static FBResult Ok (Dictionary<string, object> answer)
		{
			return new FBResult { RawResult = Json.Serialize (answer) };
		}

		public static FBResult Failed (string error)
		{
			FBResult r = Ok (new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", error } } } });
			r.Error = error;
			return r;
		}
	}
}
