/*
 * Holds one spline key: a time with its position and tangent.
 */
using UnityEngine;

namespace Jalraren.Lib.Utility
{
	// スプラインのキー(時間・位置・タンジェント)
	public struct SSplineKey
	{
		public float	time;
		public Vector3	pos;
		public Vector3	tan;
	}
}
