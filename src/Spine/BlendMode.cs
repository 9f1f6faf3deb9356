/*
 * Blend modes Spine can use when drawing: normal, additive, multiply and screen.
 */
namespace Spine {
	public enum BlendMode {
		Normal,
		Additive,
		Multiply,
		Screen
	}
}
