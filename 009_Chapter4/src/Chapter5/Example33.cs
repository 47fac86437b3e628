namespace Chapter5 {
using System;
	public class BaseClass {
		protected short Width; 	/* base class field Width */
		protected short Length; /* base class field Length */
		public BaseClass() 	/* base class constructor - no parameters*/
		{
		}
		public BaseClass(short w, short l) 	/* base class constructor - two parameters */
		{
			Width = w;
			Length = l;
		}
		public static void ReadWidth(BaseClass X) 
		{ 	Console.WriteLine(X.Width); } 	/* accessor methods to read width and length */
		public static void ReadLength(BaseClass X) 
		{ Console.WriteLine(X.Length); }
	}
	public class DerivedClass : BaseClass /* defines derived class DerivedClass */
	{
		/// <summary>
		/// Without a base(...) call this implicitly runs BaseClass(), so removing the parameterless
		/// base constructor stops this compiling.
		/// </summary>
		private DerivedClass(short w, short l) /* two-parameter constructor for derived class */
		{
			Width = w;
			Length = l;
		}
		public static void DisplayArea(DerivedClass Y) 
		{ Console.WriteLine("Area = " + Y.Width * Y.Length); }
		private static void Main() 
		{
			// Only code inside DerivedClass can reach this private constructor.
			DerivedClass Rectangle = new DerivedClass(5, 6);
			BaseClass.ReadWidth(Rectangle);
			BaseClass.ReadLength(Rectangle);
			DisplayArea(Rectangle);
		}
	}
}
