// Stand-in for the Master Audio plug-in's playlist player that src/ calls; not the vendor's code.
using UnityEngine;

/// <summary>
/// The scene object that plays the music of MasterAudio's current playlist.
/// </summary>
public class PlaylistController : MonoBehaviour
{
	/// <summary>Moves MasterAudio's current playlist on to its next song.</summary>
	public void PlayNextSong()
	{
		MasterAudio.PlayNextSong();
	}
}
