// Stand-in for the Android Native plug-in's Google Play Games clients. Plain stand-in, the games'
// server is not rebuilt: achievements unlocked and the best score per board are kept; the
// intents open their screen; snapshots are kept in memory by name.
using System;
using System.Collections.Generic;
using SA.Android.Content;
using SA.Foundation.Templates;
using UnityEngine;

namespace SA.Android.GMS.Games
{
	public static class AN_Games
	{
		public static AN_AchievementsClient GetAchievementsClient()
		{
			return new AN_AchievementsClient();
		}

		public static AN_LeaderboardsClient GetLeaderboardsClient()
		{
			return new AN_LeaderboardsClient();
		}

		public static AN_SnapshotsClient GetSnapshotsClient()
		{
			return new AN_SnapshotsClient();
		}

		internal static void Reset()
		{
			AN_AchievementsClient.Unlocked.Clear();
			AN_LeaderboardsClient.Scores.Clear();
			AN_SnapshotsClient.Saved.Clear();
			AN_SnapshotsClient.OpenError = null;
		}
	}

	public class AN_IntentResult : SA_Result
	{
		public AN_Intent Intent { get; private set; }

		public AN_IntentResult(AN_Intent intent)
		{
			Intent = intent;
		}
	}

	public class AN_LinkedObjectResult<T> : SA_Result
	{
		public T Data { get; private set; }

		public AN_LinkedObjectResult(T data, SA_Error error = null) : base(error)
		{
			Data = data;
		}
	}

	public class AN_AchievementsClient
	{
		// For the host: the ids unlocked.
		public static readonly List<string> Unlocked = new List<string>();

		public void GetAchievementsIntent(Action<AN_IntentResult> callback)
		{
			callback(new AN_IntentResult(new AN_Intent("achievements")));
		}

		public void Unlock(string achievementId)
		{
			if (!Unlocked.Contains(achievementId)) Unlocked.Add(achievementId);
		}
	}

	public class AN_LeaderboardsClient
	{
		// For the host: the best score of each board.
		public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

		public void GetAllLeaderboardsIntent(Action<AN_IntentResult> callback)
		{
			callback(new AN_IntentResult(new AN_Intent("leaderboards")));
		}

		public void SubmitScore(string leaderboardId, long score, string scoreTag)
		{
			long Best;
			// scoreTag is dropped here; Play Games keeps the tag with the score.
			if (!Scores.TryGetValue(leaderboardId, out Best) || score > Best) Scores[leaderboardId] = score;
		}
	}

	public class AN_SnapshotMetadata
	{
		public string Description { get; internal set; }
		public long PlayedTime { get; internal set; }
		public long ProgressValue { get; internal set; }
		public Texture2D CoverImage { get; internal set; }
	}

	public class AN_SnapshotMetadataResult : SA_Result
	{
		public AN_SnapshotMetadata Metadata { get; private set; }

		public AN_SnapshotMetadataResult(AN_SnapshotMetadata metadata)
		{
			Metadata = metadata;
		}
	}

	public class AN_Snapshot
	{
		internal string Name;
		internal byte[] Data = new byte[0];
		internal AN_SnapshotMetadata Metadata = new AN_SnapshotMetadata();

		public AN_SnapshotMetadata GetMetadata()
		{
			return Metadata;
		}

		public void WriteBytes(byte[] content)
		{
			Data = content;
		}

		public byte[] ReadFully()
		{
			return Data;
		}
	}

	public class AN_SnapshotMetadataChange
	{
		internal AN_SnapshotMetadata Values = new AN_SnapshotMetadata();

		public class Builder
		{
			readonly AN_SnapshotMetadataChange Change = new AN_SnapshotMetadataChange();

			public void SetDescription(string description)
			{
				Change.Values.Description = description;
			}

			public void SetPlayedTimeMillis(long playedTimeMillis)
			{
				Change.Values.PlayedTime = playedTimeMillis;
			}

			public void SetProgressValue(long progressValue)
			{
				Change.Values.ProgressValue = progressValue;
			}

			public void SetCoverImage(Texture2D coverImage)
			{
				Change.Values.CoverImage = coverImage;
			}

			public AN_SnapshotMetadataChange Build()
			{
				return Change;
			}
		}
	}

	public class AN_SnapshotsClient
	{
		public enum ResolutionPolicy
		{
			MANUAL,
			LONGEST_PLAYTIME,
			LAST_KNOWN_GOOD,
			MOST_RECENTLY_MODIFIED,
			HIGHEST_PROGRESS
		}

		internal static readonly Dictionary<string, AN_Snapshot> Saved = new Dictionary<string, AN_Snapshot>();

		// For the host: while set, every Open fails with this error, as with no network.
		public static SA_Error OpenError;

		// Hands back a copy of the saved snapshot: writes are kept only by CommitAndClose.
		public void Open(string name, bool createIfMissing, ResolutionPolicy conflictPolicy, Action<AN_LinkedObjectResult<AN_Snapshot>> callback)
		{
			if (OpenError != null)
			{
				callback(new AN_LinkedObjectResult<AN_Snapshot>(null, OpenError));
				return;
			}
			// conflictPolicy is ignored, as this stub never holds two versions of a snapshot; the
			// Play Games client uses it to resolve conflicts.
			AN_Snapshot Kept;
			if (!Saved.TryGetValue(name, out Kept))
			{
				if (!createIfMissing)
				{
					callback(new AN_LinkedObjectResult<AN_Snapshot>(null, new SA_Error(26570, "SNAPSHOT_NOT_FOUND")));
					return;
				}
				Kept = Saved[name] = new AN_Snapshot { Name = name };
			}
			callback(new AN_LinkedObjectResult<AN_Snapshot>(new AN_Snapshot { Name = name, Data = Kept.Data, Metadata = Kept.Metadata }));
		}

		public void CommitAndClose(AN_Snapshot snapshot, AN_SnapshotMetadataChange metadataChange, Action<AN_SnapshotMetadataResult> callback)
		{
			// The change replaces the whole metadata, so fields the builder did not set fall back
			// to defaults, whereas in Play Games unset fields keep their old values.
			Saved[snapshot.Name] = new AN_Snapshot { Name = snapshot.Name, Data = snapshot.Data, Metadata = metadataChange.Values };
			callback(new AN_SnapshotMetadataResult(metadataChange.Values));
		}
	}
}
