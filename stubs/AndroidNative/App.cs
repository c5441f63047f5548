// Stand-in for the Android Native plug-in's app, content, manifest, OS and permission parts.
// Plain stand-in, the device is not rebuilt: Android 9 (SDK 28); storage permissions are denied
// until RequestPermissions grants them; the preloader and the alert dialog keep what they were
// given so the host can show it.
using System;
using System.Collections.Generic;
using SA.Android.Content;
using SA.Android.Content.Pm;
using SA.Android.Manifest;
using UnityEngine;

namespace SA.Android
{
	// Clears every Android Native stand-in for Engine.Reset.
	internal static class StandIn
	{
		internal static void Reset()
		{
			SA.Android.App.AN_ProxyActivity.Shown = null;
			SA.Android.App.AN_Preloader.LockedText = null;
			SA.Android.App.AN_AlertDialog.Shown = null;
			SA.Android.SupportV4.App.AN_ActivityCompat.Granted.Clear();
			SA.Android.SupportV4.App.AN_ActivityCompat.bShowRationale = false;
			SA.Android.GMS.Auth.AN_GoogleSignIn.Reset();
			SA.Android.GMS.Games.AN_Games.Reset();
			SA.CrossPlatform.Social.UM_SocialService.LastShared = null;
			SA.CrossPlatform.Social.UM_SocialService.LastChannel = null;
		}
	}
}

namespace SA.Android.Content
{
	public class AN_Intent
	{
		public string Name { get; private set; }

		public AN_Intent(string name)
		{
			Name = name;
		}
	}
}

namespace SA.Android.Content.Pm
{
	public static class AN_PackageManager
	{
		public enum PermissionState
		{
			DENIED = -1,
			GRANTED = 0
		}
	}
}

namespace SA.Android.Manifest
{
	public enum AMM_ManifestPermission
	{
		READ_EXTERNAL_STORAGE,
		WRITE_EXTERNAL_STORAGE
	}
}

namespace SA.Android.OS
{
	public static class AN_Build
	{
		public static class VERSION
		{
			public static int SDK_INT = 28;
		}
	}
}

namespace SA.Android.App
{
	public class AN_ActivityResult
	{
	}

	// The screen opens, and the player closes it on the next frame.
	public class AN_ProxyActivity
	{
		// For the host: the screen that is open now.
		public static AN_Intent Shown { get; internal set; }

		public void StartActivityForResult(AN_Intent intent, Action<AN_ActivityResult> callback)
		{
			Shown = intent;
			Debug.Log("[screen] " + intent.Name);
			Engine.After(0f, () => callback(new AN_ActivityResult()));
		}

		public void Finish()
		{
			Shown = null;
		}
	}

	public static class AN_Preloader
	{
		// For the host: the text on the locked screen, null while unlocked.
		public static string LockedText { get; internal set; }

		public static void LockScreen(string message)
		{
			LockedText = message;
			Debug.Log("[preloader] " + message);
		}

		public static void UnlockScreen()
		{
			LockedText = null;
		}
	}

	public class AN_AlertDialog
	{
		// For the host: the dialog on screen, and Press for its buttons.
		public static AN_AlertDialog Shown { get; internal set; }

		Action OnPositive;
		Action OnNegative;

		public string Title { get; set; }
		public string Message { get; set; }

		public void SetPositiveButton(string text, Action callback)
		{
			OnPositive = callback;
		}

		public void SetNegativeButton(string text, Action callback)
		{
			OnNegative = callback;
		}

		public void Show()
		{
			Shown = this;
			Debug.Log("[dialog] " + Title + ": " + Message);
		}

		public void Press(bool bPositive)
		{
			Shown = null;
			Action Pressed = bPositive ? OnPositive : OnNegative;
			if (Pressed != null) Pressed();
		}
	}
}

namespace SA.Android.SupportV4.App
{
	public class AN_PermissionsRequestResult
	{
	}

	public static class AN_ActivityCompat
	{
		internal static readonly HashSet<AMM_ManifestPermission> Granted = new HashSet<AMM_ManifestPermission>();

		// For the host: the player has declined before, so Android asks for a rationale.
		public static bool bShowRationale;

		public static AN_PackageManager.PermissionState CheckSelfPermission(AMM_ManifestPermission permission)
		{
			return Granted.Contains(permission) ? AN_PackageManager.PermissionState.GRANTED : AN_PackageManager.PermissionState.DENIED;
		}

		public static bool ShouldShowRequestPermissionRationale(AMM_ManifestPermission permission)
		{
			return bShowRationale && !Granted.Contains(permission);
		}

		// The player grants them.
		public static void RequestPermissions(AMM_ManifestPermission[] permissions, Action<AN_PermissionsRequestResult> callback)
		{
			Granted.UnionWith(permissions);
			callback(new AN_PermissionsRequestResult());
		}
	}
}
