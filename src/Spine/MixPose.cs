/*
 * Spine pose a mix starts from: setup, current, or current layered.
 */
namespace Spine {
	public enum MixPose {
		Setup, Current, CurrentLayered
	}
}
