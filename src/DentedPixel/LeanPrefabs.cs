/*
 * Lists position, scale and color properties, and declares a class holding only an empty
 * constructor.
 */
using UnityEngine;
using DentedPixel;

public enum LeanProp {
	position, localPosition, x, y, z, localX, localY, localZ, scale, color
}

namespace DentedPixel {
	public class LeanDummy {
		public LeanDummy(){
		}
	}
}
