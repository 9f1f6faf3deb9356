/*
 * Spine mixing direction: whether an animation is mixing in or out.
 */
namespace Spine {
	public enum MixDirection {
		In, Out
	}
}
