// Stand-in for the Android Native plug-in's foundation and sharing parts (SA_Result, the
// screenshot, its coroutine helper, the native sharing client). Plain stand-in: a share keeps
// what it was given (channel, text, link, image) for the host to show, and succeeds.
using System;
using System.Collections.Generic;
using SA.Foundation.Templates;
using UnityEngine;

namespace SA.Foundation.Templates
{
	public class SA_Error
	{
		public int Code { get; private set; }
		public string Message { get; private set; }
		public string FullMessage { get { return Code + "::" + Message; } }

		public SA_Error(int code, string message)
		{
			Code = code;
			Message = message;
		}
	}

	public class SA_Result
	{
		public SA_Error Error { get; private set; }
		public bool IsSucceeded { get { return Error == null; } }

		public SA_Result(SA_Error error = null)
		{
			Error = error;
		}
	}
}

namespace SA.Foundation.Utility
{
	public static class SA_ScreenUtil
	{
		public static void TakeScreenshot(int width, Action<Texture2D> callback)
		{
			// Gives an unfilled texture sized to width by the screen's aspect, not a capture of
			// the screen as the plug-in takes.
			callback(new Texture2D(width, width * Screen.height / Screen.width, TextureFormat.RGB24, false));
		}
	}
}

namespace SA.Foundation.Async
{
	public static class SA_Coroutine
	{
		public static void WaitForSeconds(float seconds, Action callback)
		{
			Engine.After(seconds, callback);
		}
	}
}

namespace SA.CrossPlatform.Social
{
	public class UM_ShareDialogBuilder
	{
		public string Text { get; private set; }
		public string Url { get; private set; }
		public List<Texture2D> Images { get; } = new List<Texture2D>();

		public void SetText(string text)
		{
			Text = text;
		}

		public void SetUrl(string url)
		{
			Url = url;
		}

		public void AddImage(Texture2D image)
		{
			Images.Add(image);
		}
	}

	public interface UM_iNativeSharingClient
	{
		void SystemSharingDialog(UM_ShareDialogBuilder builder, Action<SA_Result> callback);
		void ShareToFacebook(UM_ShareDialogBuilder builder, Action<SA_Result> callback);
		void ShareToTwitter(UM_ShareDialogBuilder builder, Action<SA_Result> callback);
	}

	public static class UM_SocialService
	{
		public static UM_iNativeSharingClient SharingClient { get; } = new StandInSharingClient();

		// For the host: the last share, its channel and what was handed on.
		public static string LastChannel { get; internal set; }
		public static UM_ShareDialogBuilder LastShared { get; internal set; }
	}

	class StandInSharingClient : UM_iNativeSharingClient
	{
		/// <summary>
		/// Nothing is shown and the callback comes before the call returns, where the plug-in opens
		/// the platform's share sheet or app.
		/// </summary>
		static void Share(string Channel, UM_ShareDialogBuilder Builder, Action<SA_Result> Callback)
		{
			UM_SocialService.LastChannel = Channel;
			UM_SocialService.LastShared = Builder;
			Debug.Log("[share " + Channel + "] " + Builder.Text + " | " + Builder.Url + " | " + Builder.Images.Count + " image");
			Callback(new SA_Result());
		}

		public void SystemSharingDialog(UM_ShareDialogBuilder builder, Action<SA_Result> callback)
		{
			Share("system", builder, callback);
		}

		public void ShareToFacebook(UM_ShareDialogBuilder builder, Action<SA_Result> callback)
		{
			Share("facebook", builder, callback);
		}

		public void ShareToTwitter(UM_ShareDialogBuilder builder, Action<SA_Result> callback)
		{
			Share("twitter", builder, callback);
		}
	}
}
