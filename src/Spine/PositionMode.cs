/*
 * Spine path constraint position: a fixed distance or a percentage of the path.
 */
namespace Spine {
	public enum PositionMode {
		Fixed, Percent
	}
}
