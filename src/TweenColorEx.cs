/*
 * A subclass of TweenColor that adds no members, so it behaves exactly like TweenColor.
 */
using UnityEngine;

public class TweenColorEx : TweenColor
{
}
