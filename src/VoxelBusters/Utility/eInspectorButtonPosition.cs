using UnityEngine;

namespace VoxelBusters.Utility
{
#if !PLATFORM_WINRT
	public enum eInspectorButtonPosition{
		TOP,
		BOTTOM
	}
#endif
}
