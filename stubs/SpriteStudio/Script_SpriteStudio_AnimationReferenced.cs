// Stands in for SpriteStudio's referenced-animation asset (a ScriptableObject), which the asset loader loads by type.
using UnityEngine;

public class Script_SpriteStudio_AnimationReferenced : ScriptableObject
{
}
