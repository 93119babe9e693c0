// Stand-in for the Unity engine (not Unity itself): vectors, rotations, colours and the maths helpers.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		/// <summary>
		/// x and y are internal here, where Unity's are public.
		/// </summary>
		internal float x, y;

		public Vector2(float inX, float inY)
		{
			x = inX;
			y = inY;
		}

		public static Vector2 zero { get { return new Vector2(0, 0); } }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float inX, float inY, float inZ)
		{
			x = inX;
			y = inY;
			z = inZ;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

		internal float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 inA, Vector3 inB) { return new Vector3(inA.x + inB.x, inA.y + inB.y, inA.z + inB.z); }
		public static Vector3 operator -(Vector3 inA, Vector3 inB) { return new Vector3(inA.x - inB.x, inA.y - inB.y, inA.z - inB.z); }
		public static Vector3 operator *(Vector3 inA, float inK) { return new Vector3(inA.x * inK, inA.y * inK, inA.z * inK); }
		public static Vector3 operator *(float inK, Vector3 inA) { return inA * inK; }

		public static float Distance(Vector3 inA, Vector3 inB)
		{
			return (inA - inB).magnitude;
		}

		public static Vector3 MoveTowards(Vector3 inFrom, Vector3 inTo, float inMaxStep)
		{
			Vector3 aDelta = inTo - inFrom;
			float aLength = aDelta.magnitude;
			if (aLength <= inMaxStep || aLength == 0)
				return inTo;
			return inFrom + aDelta * (inMaxStep / aLength);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float inX, float inY, float inZ, float inW)
		{
			x = inX;
			y = inY;
			z = inZ;
			w = inW;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion operator *(Quaternion inA, Quaternion inB)
		{
			return new Quaternion(
				inA.w * inB.x + inA.x * inB.w + inA.y * inB.z - inA.z * inB.y,
				inA.w * inB.y - inA.x * inB.z + inA.y * inB.w + inA.z * inB.x,
				inA.w * inB.z + inA.x * inB.y - inA.y * inB.x + inA.z * inB.w,
				inA.w * inB.w - inA.x * inB.x - inA.y * inB.y - inA.z * inB.z);
		}

		public static Vector3 operator *(Quaternion inQ, Vector3 inV)
		{
			Quaternion aR = inQ * new Quaternion(inV.x, inV.y, inV.z, 0) * inverse(inQ);
			return new Vector3(aR.x, aR.y, aR.z);
		}

		/** The inverse of a rotation; a zero quaternion stays zero. **/
		internal static Quaternion inverse(Quaternion inQ)
		{
			float aNorm = inQ.x * inQ.x + inQ.y * inQ.y + inQ.z * inQ.z + inQ.w * inQ.w;
			if (aNorm == 0)
				return identity;
			return new Quaternion(-inQ.x / aNorm, -inQ.y / aNorm, -inQ.z / aNorm, inQ.w / aNorm);
		}

		static Quaternion axis(float inDegrees, float inX, float inY, float inZ)
		{
			double aHalf = inDegrees * Math.PI / 360.0;
			float aSin = (float)Math.Sin(aHalf);
			return new Quaternion(inX * aSin, inY * aSin, inZ * aSin, (float)Math.Cos(aHalf));
		}

		/** Rotates z degrees around z, then x around x, then y around y, as Unity does. **/
		public static Quaternion Euler(float inX, float inY, float inZ)
		{
			return axis(inY, 0, 1, 0) * axis(inX, 1, 0, 0) * axis(inZ, 0, 0, 1);
		}

		public static Quaternion Euler(Vector3 inEulers)
		{
			return Euler(inEulers.x, inEulers.y, inEulers.z);
		}

		/** The rotation whose z axis looks along inForward with y toward inUp. **/
		public static Quaternion LookRotation(Vector3 inForward, Vector3 inUp)
		{
			if (inForward.magnitude == 0)
				return identity;
			Vector3 aZ = inForward * (1 / inForward.magnitude);
			Vector3 aX = cross(inUp, aZ);
			if (aX.magnitude == 0)
				return identity;
			aX = aX * (1 / aX.magnitude);
			Vector3 aY = cross(aZ, aX);
			float aTrace = aX.x + aY.y + aZ.z;
			Quaternion aQ;
			if (aTrace > 0) {
				float aS = (float)Math.Sqrt(aTrace + 1) * 2;
				aQ = new Quaternion((aY.z - aZ.y) / aS, (aZ.x - aX.z) / aS, (aX.y - aY.x) / aS, aS / 4);
			} else if (aX.x > aY.y && aX.x > aZ.z) {
				float aS = (float)Math.Sqrt(1 + aX.x - aY.y - aZ.z) * 2;
				aQ = new Quaternion(aS / 4, (aY.x + aX.y) / aS, (aZ.x + aX.z) / aS, (aY.z - aZ.y) / aS);
			} else if (aY.y > aZ.z) {
				float aS = (float)Math.Sqrt(1 + aY.y - aX.x - aZ.z) * 2;
				aQ = new Quaternion((aY.x + aX.y) / aS, aS / 4, (aZ.y + aY.z) / aS, (aZ.x - aX.z) / aS);
			} else {
				float aS = (float)Math.Sqrt(1 + aZ.z - aX.x - aY.y) * 2;
				aQ = new Quaternion((aZ.x + aX.z) / aS, (aZ.y + aY.z) / aS, aS / 4, (aX.y - aY.x) / aS);
			}
			return aQ;
		}

		static Vector3 cross(Vector3 inA, Vector3 inB)
		{
			return new Vector3(inA.y * inB.z - inA.z * inB.y, inA.z * inB.x - inA.x * inB.z, inA.x * inB.y - inA.y * inB.x);
		}
	}

	public struct Color
	{
		/// <summary>
		/// Only the alpha channel exists here, while Unity's Color also has r, g and b.
		/// </summary>
		public float a;
	}

	public struct Rect
	{
		internal float x, y, width, height;

		public Rect(float inX, float inY, float inWidth, float inHeight)
		{
			x = inX;
			y = inY;
			width = inWidth;
			height = inHeight;
		}
	}

	public static class Mathf
	{
		public static float Abs(float inValue) { return Math.Abs(inValue); }
		public static int Abs(int inValue) { return Math.Abs(inValue); }
		public static float Ceil(float inValue) { return (float)Math.Ceiling(inValue); }
		public static float Round(float inValue) { return (float)Math.Round(inValue); }
	}

	public static class Random
	{
		static System.Random sRandom = new System.Random();

		/** An integer from inMin up to, not including, inMax. **/
		public static int Range(int inMin, int inMax)
		{
			return inMax <= inMin ? inMin : sRandom.Next(inMin, inMax);
		}
	}
}
