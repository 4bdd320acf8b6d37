/*
 * Wraps one System.Random, seeded from the clock ticks, to produce random Int64 values in an
 * inclusive range and float values from von up to but not including bis.
 */
using System;

namespace MyTools
{
	/// <summary>
	/// Summary description for MyRandom.
	/// </summary>
	public class MyRandom
	{
		private System.Random rnd;

		public MyRandom()
		{
			rnd = new System.Random((int)DateTime.Now.Ticks);
		}
		public Int64 iRandom(Int64 von, Int64 bis)
		{
			double zahl = rnd.NextDouble();
			// The +1 makes bis reachable: with von 1 and bis 6, x is 6, the scaled value stays
			// below 6, and truncation yields 1 to 6.
			double x = bis - von + 1;
			zahl *= x;
			return von + (Int64)zahl;
		}

		public float fRandom(float von, float bis)
		{
			double zahl = rnd.NextDouble();
			float x = bis - von;
			zahl *= x;
			return (float)(von + zahl);
		}
	}
}
