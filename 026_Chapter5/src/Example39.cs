/*
 * Builds a 5 by 6 rectangle, prints its width and length through static base-class readers, then
 * prints its area of 30 through an override that defers to the base calculation.
 */
using System;
namespace Chapter5
{
    public class BaseClass
    {
        protected Int16 Width;
        protected Int16 Length;
        public BaseClass()
        {
        }
        public BaseClass(Int16 w, Int16 l)
        {
            Width = w;
            Length = l;
        }
        public static void ReadWidth(BaseClass X)
        {
            Console.WriteLine(X.Width);
        }
        public static void ReadLength(BaseClass X)
        {
            Console.WriteLine(X.Length);
        }
        public virtual void DisplayArea(DerivedClass Y)
        {
            // Multiplying two Int16 values yields an int, so 5 * 6 prints "Area = 30" without
            // Int16 overflow.
            Console.WriteLine("Area = " + Y.Width * Y.Length);
        }
    }

    public class DerivedClass : BaseClass
    {
        /// <summary>
        /// Being private, only DerivedClass itself, here Main, can construct instances; the
        /// parameterless base constructor runs first.
        /// </summary>
        private DerivedClass(Int16 w, Int16 l)
        {
            Width = w;
            Length = l;
        }
        public override void DisplayArea(DerivedClass Y)
        {
            base.DisplayArea(Y);
        }
        private static void Main()
        {
            DerivedClass Rectangle = new DerivedClass(5, 6);
            BaseClass.ReadWidth(Rectangle);
            BaseClass.ReadLength(Rectangle);
            Rectangle.DisplayArea(Rectangle);
        }
    }
}
