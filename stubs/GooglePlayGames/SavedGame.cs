// Stand-in for the Google Play Games plug-in's saved games: each saved game is a file under the data
// folder's "savedgames" (played time, description and data), so it can be read back after a restart;
// callbacks come on a later frame, and answer a failure when no player is signed in.
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame {
	public enum SavedGameRequestStatus {
		Success = 1,
		TimeoutError = -1,
		InternalError = -2,
		AuthenticationError = -3,
		BadInputError = -4
	}

	public enum ConflictResolutionStrategy {
		UseLongestPlaytime,
		UseOriginal,
		UseUnmerged,
		UseMostRecentlySaved
	}

	/// <summary>
	/// Only the played time is exposed here; the real metadata also gives the file name,
	/// description, cover image, open state and last-modified time.
	/// </summary>
	public interface ISavedGameMetadata {
		TimeSpan TotalTimePlayed { get; }
	}

	public interface ISavedGameClient {
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);

		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
	}

	public class SavedGameMetadataUpdate {
		internal readonly TimeSpan? playedTime;
		internal readonly string description;

		SavedGameMetadataUpdate(TimeSpan? playedTime, string description) {
			this.playedTime = playedTime;
			this.description = description;
		}

		public class Builder {
			TimeSpan? playedTime;
			string description;

			public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime) {
				playedTime = newPlayedTime;
				return this;
			}

			public Builder WithUpdatedDescription(string description) {
				this.description = description;
				return this;
			}

			public SavedGameMetadataUpdate Build() {
				return new SavedGameMetadataUpdate(playedTime, description);
			}
		}
	}

	class SavedGameMetadata : ISavedGameMetadata {
		internal string filename;
		internal string description = "";
		public TimeSpan TotalTimePlayed { get; internal set; }
	}

	// File layout: played time (ticks), description, data length, data.
	class SavedGameClient : ISavedGameClient {
		readonly bool enabled;

		internal SavedGameClient(bool enabled) {
			this.enabled = enabled;
		}

		static string PathOf(string filename) {
			return Path.Combine(Engine.DataDir, "savedgames", filename);
		}

		// The failure to answer, or null when the call may go ahead.
		SavedGameRequestStatus? Refusal() {
			if (!enabled) {
				UnityEngine.Debug.Log("Play Games: saved games are not enabled in the configuration");
				return SavedGameRequestStatus.InternalError;
			}
			if (!PlayGamesPlatform.SignedIn) return SavedGameRequestStatus.AuthenticationError;
			return null;
		}

		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback) {
			SavedGameRequestStatus? refusal = Refusal();
			if (refusal == null && string.IsNullOrEmpty(filename)) refusal = SavedGameRequestStatus.BadInputError;
			if (refusal != null) {
				Engine.Later(() => callback(refusal.Value, null));
				return;
			}
			// There is one copy only, so there is never a conflict to resolve.
			SavedGameMetadata metadata = new SavedGameMetadata { filename = filename };
			string path = PathOf(filename);
			if (File.Exists(path)) {
				using (BinaryReader reader = new BinaryReader(File.OpenRead(path))) {
					metadata.TotalTimePlayed = TimeSpan.FromTicks(reader.ReadInt64());
					metadata.description = reader.ReadString();
				}
			}
			Engine.Later(() => callback(SavedGameRequestStatus.Success, metadata));
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback) {
			SavedGameRequestStatus? refusal = Refusal();
			if (refusal == null && !(metadata is SavedGameMetadata)) refusal = SavedGameRequestStatus.BadInputError;
			if (refusal != null) {
				Engine.Later(() => completedCallback(refusal.Value, null));
				return;
			}
			byte[] data = new byte[0];
			string path = PathOf(((SavedGameMetadata)metadata).filename);
			if (File.Exists(path)) {
				using (BinaryReader reader = new BinaryReader(File.OpenRead(path))) {
					reader.ReadInt64();
					reader.ReadString();
					data = reader.ReadBytes(reader.ReadInt32());
				}
			}
			Engine.Later(() => completedCallback(SavedGameRequestStatus.Success, data));
		}

		/// <summary>
		/// No open or closed state is kept, so the same metadata can be read or committed again and
		/// again; the real client closes the metadata on commit, and it has to be opened anew
		/// before the next read or commit.
		/// </summary>
		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback) {
			SavedGameRequestStatus? refusal = Refusal();
			if (refusal == null && (!(metadata is SavedGameMetadata) || updateForMetadata == null || updatedBinaryData == null)) refusal = SavedGameRequestStatus.BadInputError;
			if (refusal != null) {
				Engine.Later(() => callback(refusal.Value, null));
				return;
			}
			SavedGameMetadata old = (SavedGameMetadata)metadata;
			SavedGameMetadata saved = new SavedGameMetadata {
				filename = old.filename,
				TotalTimePlayed = updateForMetadata.playedTime ?? old.TotalTimePlayed,
				description = updateForMetadata.description ?? old.description
			};
			string path = PathOf(saved.filename);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using (BinaryWriter writer = new BinaryWriter(File.Create(path))) {
				writer.Write(saved.TotalTimePlayed.Ticks);
				writer.Write(saved.description);
				writer.Write(updatedBinaryData.Length);
				writer.Write(updatedBinaryData);
			}
			UnityEngine.Debug.Log("Play Games: saved game " + saved.filename + " written, " + updatedBinaryData.Length + " bytes");
			Engine.Later(() => callback(SavedGameRequestStatus.Success, saved));
		}
	}
}
