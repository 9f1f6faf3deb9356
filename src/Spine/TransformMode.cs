/*
 * Spine bone inheritance flags whose composites combine bits: OnlyTranslation 7 = 1|2|4,
 * NoScaleOrReflection 6 = 2|4.
 */
using System;

namespace Spine {
	[Flags]
	public enum TransformMode {
		Normal = 0,
		OnlyTranslation = 7,
		NoRotationOrReflection = 1,
		NoScale = 2,
		NoScaleOrReflection = 6
	}
}
