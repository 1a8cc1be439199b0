/*
 * Adds no members; all behavior comes from MissionListItem.
 */
using UnityEngine;

public class MissionEventListItem : MissionListItem
{
}
