/*
 * Spine path constraint spacing: by bone length, fixed distance, or percentage.
 */
namespace Spine {
	public enum SpacingMode {
		Length, Fixed, Percent
	}
}
