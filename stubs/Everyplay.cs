// Stand-in for the Everyplay replay plug-in: recording is a state; the replay and sharing screens
// that would open are printed as one line each.
using UnityEngine;

public static class Everyplay
{
	public static bool recordingPaused { get; private set; }

	public static bool IsSupported() { return true; }
	public static bool IsRecordingSupported() { return true; }

	public static void Show() { Engine.Log("[Everyplay] replays shown"); }
	public static void ShowSharingModal() { Engine.Log("[Everyplay] sharing of the last replay shown"); }

	public static void PauseRecording() { recordingPaused = true; }
	public static void ResumeRecording() { recordingPaused = false; }
}
