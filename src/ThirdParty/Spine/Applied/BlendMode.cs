/*
 * Spine blend modes; normal has the value 0, so it is the default.
 */
namespace Spine {
	public enum BlendMode {
		normal, additive, multiply, screen
	}
}
