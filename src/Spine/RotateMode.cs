/*
 * Spine path constraint rotation: follow the tangent, or chain bones, optionally scaling them.
 */
namespace Spine {
	public enum RotateMode {
		Tangent, Chain, ChainScale
	}
}
