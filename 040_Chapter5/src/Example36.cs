using System;

namespace Chapter5
{
    public class BaseClass
    {
        protected short Width;
        protected short Length;
        protected BaseClass() {}
        protected BaseClass(short w, short l)
        {
            Width = w;
            Length = l;
        }
        protected static short ReadWidth (BaseClass X)
        {
            return (X.Width);
        }
        protected static short ReadLength (BaseClass X)
        {
            return (X.Length);
        }
    }

    public class DerivedClass : BaseClass
    {
        protected DerivedClass() {}
        /// <summary>
        /// The implicit base() call reaches the parameterless BaseClass constructor, and the fields
        /// are then assigned here, so the protected parameterless constructors are needed for this
        /// to compile.
        /// </summary>
        protected DerivedClass(short w, short l)
        {
            Width = w;
            Length = l;
        }
        protected static void DisplayArea (DerivedClass Y)
        {
            // The short operands are promoted to int before multiplying, so the product cannot
            // overflow short; 5 and 6 print "Area = 30".
            Console.WriteLine("Area = " + (Y.Width * Y.Length));
        }
    }

    public class DerivedX : DerivedClass
    {
        protected DerivedX(short w, short l)
        {
            Width = w;
            Length = l;
        }
        /// <summary>
        /// This overloads the inherited DisplayArea, and a DerivedX argument binds here because it
        /// is the more specific parameter type.
        /// </summary>
        protected static void DisplayArea (DerivedX Z)
        {
            Console.WriteLine("Area = " + (Z.Width * Z.Length));
        }
        protected static void Triangle (DerivedX Z)
        {
            // Multiplying by 0.5 makes the result a double, so 5 and 6 give 15.
            Console.WriteLine("The Area of the Triangle is " + (0.5 * Z.Width * Z.Length));
        }
        static void Main()
        {
            DerivedX A = new DerivedX(5, 6);
            Console.WriteLine(ReadWidth(A));
            Console.WriteLine(ReadLength(A));
            DisplayArea(A);
            Triangle(A);
        }
    }
}
