/*
 * Names the reasons a video playback can finish.
 */
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	/// <summary>
	/// Members are implicitly numbered from zero, so reordering changes their values.
	/// </summary>
	public enum ePlayVideoFinishReason{
        PLAYBACK_ENDED,
		PLAYBACK_ERROR,
		USER_EXITED
	}
}
