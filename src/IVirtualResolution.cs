/*
 * Maps a Vector3 into virtual coordinates and reports the virtual width and height as integers.
 */
using UnityEngine;

public interface IVirtualResolution
{
	Vector3 TransformToVirtual(Vector3 gp);

	int VirtualWidthInt { get; }

	int VirtualHeightInt { get; }
}
