/*
 * Property value kinds. None is -1, so Int is 0 and Colour is 9.
 */
using System;

namespace WellFired
{
	public enum PropertyTypeInfo
	{
		None = -1, Int, Long, Float, Double, Bool, 
		Vec2, Vec3, Vec4, Quat, Colour
	}
}
