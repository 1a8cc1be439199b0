/*
 * Holds the anchor transforms of a login bonus list item.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginBonusListItem : MonoBehaviour {
		public List<Transform> loginBonusAnchors = new List<Transform>();
}
