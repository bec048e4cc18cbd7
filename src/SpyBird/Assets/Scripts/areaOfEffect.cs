/*
 * Marker component recording which effect, stun or bat, its object applies.
 */
using UnityEngine;

namespace Zaldaren {
	public class areaOfEffect : MonoBehaviour {
		public enum EffectType { Stun, Bat }

		public EffectType Type = default;
	}
}
