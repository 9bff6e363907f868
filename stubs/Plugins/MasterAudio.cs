// Stand-in for the Master Audio plug-in that src/ calls; not the vendor's code.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's sound and music mixer. Sounds are named sound groups; music plays from named
/// playlists. There is no audio output: volumes, the current playlist and song, the sounds
/// playing and the pause are state that the calls change. A sound group has one voice, so
/// playing a group again stops its earlier play. Without clips a sound has no length: it plays
/// until it is faded out or its group is played again.
/// </summary>
public static class MasterAudio
{
	private static readonly Dictionary<string, SoundGroupVariation>	s_playing	= new Dictionary<string, SoundGroupVariation>();

	/// <summary>Volume of the music, from 0 (silent) to 1.</summary>
	public static float PlaylistMasterVolume { get; set; } = 1f;

	/// <summary>Volume of the sounds, from 0 (silent) to 1.</summary>
	public static float MasterVolumeLevel { get; set; } = 1f;

	/// <summary>The playlist the music plays from; null until one is chosen.</summary>
	public static string CurrentPlaylistName { get; private set; }

	/// <summary>Number of the song playing from the current playlist, counted from 1; 0 while none plays.</summary>
	public static int CurrentSongNumber { get; private set; }

	/// <summary>True from PauseEverything to UnpauseEverything: every sound and the music are held.</summary>
	public static bool IsEverythingPaused { get; private set; }

	/// <summary>
	/// Plays the sound group; the result's ActingVariation is the play, or null when no group
	/// was named.
	/// </summary>
	public static PlaySoundResult PlaySound(string sType)
	{
		if (string.IsNullOrEmpty(sType))
		{
			Debug.LogWarning("MasterAudio: no sound group named.");
			return new PlaySoundResult(null);
		}

		SoundGroupVariation earlier;
		if (s_playing.TryGetValue(sType, out earlier))
		{
			earlier.FadeOutNow();
		}
		SoundGroupVariation variation = new SoundGroupVariation(sType);
		s_playing[sType] = variation;
		return new PlaySoundResult(variation);
	}

	/// <summary>Plays the sound group without handing back the play.</summary>
	public static void PlaySoundAndForget(string sType)
	{
		PlaySound(sType);
	}

	/// <summary>Plays the sound group at a point; with no audio output the point changes nothing.</summary>
	public static void PlaySound3DAtVector3AndForget(string sType, Vector3 position)
	{
		PlaySound(sType);
	}

	/// <summary>Plays the sound group at an object; with no audio output the object changes nothing.</summary>
	public static void PlaySound3DAtTransformAndForget(string sType, Transform sourceTrans)
	{
		PlaySound(sType);
	}

	/// <summary>Holds every sound and the music.</summary>
	public static void PauseEverything()
	{
		IsEverythingPaused = true;
	}

	/// <summary>Lets every sound and the music go on.</summary>
	public static void UnpauseEverything()
	{
		IsEverythingPaused = false;
	}

	/// <summary>
	/// Makes the named playlist current; playFirstSong starts its first song, otherwise no song
	/// plays until the next one is asked for.
	/// </summary>
	public static void ChangePlaylistByName(string playlistName, bool playFirstSong)
	{
		CurrentPlaylistName = playlistName;
		CurrentSongNumber = playFirstSong ? 1 : 0;
	}

	/// <summary>Moves the current playlist on to its next song; without a playlist nothing plays.</summary>
	internal static void PlayNextSong()
	{
		if (CurrentPlaylistName == null)
		{
			Debug.LogWarning("MasterAudio: no playlist chosen, so there is no next song.");
			return;
		}
		CurrentSongNumber++;
	}

	/// <summary>Called by a play that ends, so its group no longer counts as playing.</summary>
	internal static void Stopped(SoundGroupVariation variation)
	{
		SoundGroupVariation current;
		if (s_playing.TryGetValue(variation.SoundGroupName, out current) && current == variation)
		{
			s_playing.Remove(variation.SoundGroupName);
		}
	}
}

/// <summary>What MasterAudio.PlaySound hands back.</summary>
public class PlaySoundResult
{
	/// <summary>The play that was started; null when nothing played.</summary>
	public SoundGroupVariation ActingVariation { get; private set; }

	internal PlaySoundResult(SoundGroupVariation actingVariation)
	{
		ActingVariation = actingVariation;
	}
}

/// <summary>One play of a sound group.</summary>
public class SoundGroupVariation
{
	/// <summary>The sound group this is a play of.</summary>
	internal string SoundGroupName { get; private set; }

	/// <summary>True until the play is faded out or its group is played again.</summary>
	public bool IsPlaying { get; private set; }

	internal SoundGroupVariation(string soundGroupName)
	{
		SoundGroupName = soundGroupName;
		IsPlaying = true;
	}

	/// <summary>Ends the play; with no audio output the fade takes no time.</summary>
	public void FadeOutNow()
	{
		if (IsPlaying)
		{
			IsPlaying = false;
			MasterAudio.Stopped(this);
		}
	}
}
