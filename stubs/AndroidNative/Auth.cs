// Stand-in for the Android Native plug-in's Google sign-in, Play Services check and Drive scope.
// Plain stand-in, sign-in is not rebuilt: Play Services are available; nobody is signed in at
// first; SilentSignIn fails until a SignIn has succeeded; SignIn succeeds; signing out clears the
// account. Each answer comes on the next frame.
using System;
using SA.Foundation.Templates;
using UnityEngine;

namespace SA.Android.GMS.Common
{
	public static class AN_ConnectionResult
	{
		public const int SUCCESS = 0;
	}

	public static class AN_GoogleApiAvailability
	{
		public static int IsGooglePlayServicesAvailable()
		{
			return AN_ConnectionResult.SUCCESS;
		}

		public static void MakeGooglePlayServicesAvailable(Action<SA_Result> callback)
		{
			callback(new SA_Result());
		}
	}
}

namespace SA.Android.GMS.Drive
{
	public static class AN_Drive
	{
		public const string SCOPE_APPFOLDER = "https://www.googleapis.com/auth/drive.appdata";
	}
}

namespace SA.Android.GMS.Auth
{
	public class AN_GoogleSignInAccount
	{
	}

	public class AN_GoogleSignInResult : SA_Result
	{
		public int StatusCode { get; private set; }

		public AN_GoogleSignInResult(SA_Error error) : base(error)
		{
			StatusCode = error == null ? 0 : error.Code;
		}
	}

	public class AN_GoogleSignInOptions
	{
		public static readonly AN_GoogleSignInOptions DEFAULT_GAMES_SIGN_IN = new AN_GoogleSignInOptions();

		public class Builder
		{
			public Builder(AN_GoogleSignInOptions options)
			{
			}

			public void RequestId()
			{
			}

			public void RequestEmail()
			{
			}

			public void RequestProfile()
			{
			}

			public void RequestScope(string scope)
			{
			}

			public AN_GoogleSignInOptions Build()
			{
				return new AN_GoogleSignInOptions();
			}
		}
	}

	public static class AN_GoogleSignIn
	{
		static AN_GoogleSignInAccount Account;

		public static AN_GoogleSignInAccount GetLastSignedInAccount()
		{
			return Account;
		}

		public static AN_GoogleSignInClient GetClient(AN_GoogleSignInOptions options)
		{
			return new AN_GoogleSignInClient();
		}

		internal static void SetAccount(AN_GoogleSignInAccount NewAccount)
		{
			Account = NewAccount;
		}

		internal static void Reset()
		{
			Account = null;
			AN_GoogleSignInClient.Reset();
		}
	}

	public class AN_GoogleSignInClient
	{
		static bool bConsented;

		public void SilentSignIn(Action<AN_GoogleSignInResult> callback)
		{
			Engine.After(0f, () => {
				if (bConsented) AN_GoogleSignIn.SetAccount(new AN_GoogleSignInAccount());
				callback(new AN_GoogleSignInResult(bConsented ? null : new SA_Error(4, "SIGN_IN_REQUIRED")));
			});
		}

		// The player picks an account.
		public void SignIn(Action<AN_GoogleSignInResult> callback)
		{
			Engine.After(0f, () => {
				bConsented = true;
				AN_GoogleSignIn.SetAccount(new AN_GoogleSignInAccount());
				callback(new AN_GoogleSignInResult(null));
			});
		}

		public void SignOut(Action<SA_Result> callback)
		{
			bConsented = false;
			AN_GoogleSignIn.SetAccount(null);
			callback(new SA_Result());
		}

		internal static void Reset()
		{
			bConsented = false;
		}
	}
}
