// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in, social and billing service: it logs in
// as the user the host names (with the access token the server stand-in issued), writes to the
// output what a share, request or invite would post (a share answers with its post id), and answers
// every payment unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity {
	public delegate void InitDelegate();
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult {
		string Error { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult {}
	public interface IShareResult : IResult { string PostId { get; } }
	public interface IPayResult : IResult {}
	public interface IAppRequestResult : IResult {}
	public interface IAppInviteResult : IResult {}

	class Result : ILoginResult, IShareResult, IPayResult, IAppRequestResult, IAppInviteResult {
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string PostId { get; set; }
	}

	public class AccessToken {
		public static AccessToken CurrentAccessToken;
		public string UserId;
		public string TokenString;
	}

	public static class FB {
		/// <summary>The host's part: who signs in, and the token the server stand-in issued for them.</summary>
		public static string userId, accessToken;
		static int posts;

		public static void Init(InitDelegate onInitComplete) {
			onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) {
			AccessToken.CurrentAccessToken = userId == null ? null : new AccessToken { UserId = userId, TokenString = accessToken };
			callback(new Result { Error = userId == null ? "not signed in" : null });
		}

		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback) {
			Debug.Log("FB.ShareLink " + contentURL + " \"" + contentTitle + "\" \"" + contentDescription + "\" " + photoURL);
			callback?.Invoke(new Result { PostId = userId + "_" + ++posts });
		}

		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback) {
			Debug.Log("FB.AppRequest \"" + message + "\"");
			callback?.Invoke(new Result());
		}

		public static class Canvas {
			public static void Pay(string product, string action, int quantity, int? quantityMin, int? quantityMax, string requestId, string pricepointId, string testCurrency, FacebookDelegate<IPayResult> callback) {
				Debug.Log("FB.Canvas.Pay " + product + ": unpaid");
				callback?.Invoke(new Result { Error = "unpaid", Cancelled = true });
			}
		}

		public static class Mobile {
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback) {
				Debug.Log("FB.Mobile.AppInvite " + appLinkUrl + " " + previewImageUrl);
				callback?.Invoke(new Result());
			}
		}
	}
}
