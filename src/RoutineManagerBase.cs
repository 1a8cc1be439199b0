/*
 * An interface with a paired Initialize and Destroy and no other members.
 */
using UnityEngine;

public interface RoutineManagerBase
{
	void Initialize();
	void Destroy();
}
