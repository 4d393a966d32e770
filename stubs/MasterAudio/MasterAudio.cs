// Stand-in for the Master Audio add-on: sounds are only logged (no sound device); the one playlist
// controller keeps the playlist's name and state.
using UnityEngine;

namespace DarkTonic.MasterAudio {
	public static class MasterAudio {
		public static PlaylistController OnlyPlaylistController = new PlaylistController ();

		public static void PlaySound (string soundName) {
			Debug.Log ("PlaySound " + soundName);
		}

		public static void StartPlaylist (string playlistName) {
			OnlyPlaylistController.PlaylistName = playlistName;
			OnlyPlaylistController.PlaylistState = PlaylistController.PlaylistStates.Playing;
		}
	}

	public class PlaylistController {
		public enum PlaylistStates { Stopped, Playing }

		public string PlaylistName;
		public PlaylistStates PlaylistState;
	}
}
