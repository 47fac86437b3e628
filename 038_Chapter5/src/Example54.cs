/*
 * Main builds a DerivedX from 5 and 6, reads both sides through getter-only properties that hide
 * BaseClass's setters, and prints 5, 6, area 30 and triangle area 15.
 */
using System;
namespace Chapter5
{
	public class BaseClass
	{
		public short width, length;

		protected BaseClass()
		{ 
		}
		protected BaseClass(short w, short l)
		{
			Width = w;
			Length = l;
		}
		
		public short Width
		{ set { width = value; } }

		public short Length
		{ set { length = value; } }
	}

	public class DerivedClass : BaseClass
	{
		protected DerivedClass():base()
		{
		}
		protected DerivedClass(short w, short l)
		{
			width = w;
			length = l;
		}

		/// <summary>
		/// Hides the base setter, so through a DerivedClass-typed reference Width can only be read.
		/// </summary>
		public new short Width
		{ get { return width; } }

		public new short Length
		{ get { return length; } }

		protected static void DisplayArea(DerivedClass Y)
		{
			// The short operands are promoted to int, so the product cannot wrap at the short
			// range.
			Console.WriteLine("Area = " + Y.Width * Y.Length);
		}
	}

	public class DerivedX : DerivedClass
	{
		protected DerivedX(short w, short l) : base()
		{
			this.width = w;
			this.length = l;
		}

		protected static void DisplayArea(DerivedX Z)
		{
			Console.WriteLine("Area = " + Z.Width * Z.Length);
		}

		protected static void Triangle(DerivedX Z)
		{
			// The 0.5 factor makes this double arithmetic, so sides 5 and 6 print 15.
			Console.WriteLine("The Area of the Triangle is " + 
				0.5 * Z.Width * Z.Length);
		}

		static void Main()
		{
			DerivedX X = new DerivedX(5, 6);
			Console.WriteLine(X.Width);
			Console.WriteLine(X.Length);
			DisplayArea(X);
			Triangle(X);
		}
	}
}
