/*
 * Starts the MusicName playlist 0.1 seconds after start unless the playlist controller is already
 * playing it.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
public class BGMStayCtrl : MonoBehaviour
{
	public string MusicName="Cover";
	// Use this for initialization
	void Start () {
		Invoke ("PlayBGM",0.1f);
	}
	void PlayBGM()
	{
		if (MasterAudio.OnlyPlaylistController.PlaylistState != PlaylistController.PlaylistStates.Playing) {
			MasterAudio.StartPlaylist (MusicName);
		}
		// When the controller is stopped and on another playlist, both checks pass and
		// StartPlaylist runs twice.
		if(MasterAudio.OnlyPlaylistController.PlaylistName != MusicName){
			MasterAudio.StartPlaylist (MusicName);
			return;
		}
	}
}
