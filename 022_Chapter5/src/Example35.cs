/*
 * Keeps a rectangle's width and length in private shorts reached only through static helpers, then
 * builds a 5 by 6 rectangle and prints 5, 6 and "Area = 30".
 */
using System;
namespace Chapter5 {
    public class BaseClass {
        short Width;
        short Length;

        protected BaseClass () { }
        protected BaseClass (short w, short l) {
            Width = w;
            Length = l;
        }
        protected static short ReadWidth (BaseClass X) {
            return X.Width;
        }
        public static void SetWidth (BaseClass X, short w) {
            X.Width = w;
        }
        protected static short ReadLength (BaseClass X) {
            return X.Length;
        }
        public static void SetLength (BaseClass X, short l) {
            X.Length = l;
        }
    }
    public class DerivedClass : BaseClass {
        /// <summary>
        /// Runs the parameterless base constructor first, then sets both fields through the static
        /// setters.
        /// </summary>
        DerivedClass(short w, short l) {
            SetWidth(this,w);
            SetLength(this,l);
        }

        protected static void DisplayArea(DerivedClass Y) {
            // Two shorts multiply as int, so 5 * 6 gives 30.
            Console.WriteLine("Area = " + (ReadWidth(Y) * ReadLength(Y)));
        }

        static void Main () {
            DerivedClass  p = new DerivedClass(5,6);

            Console.WriteLine(ReadWidth(p));
            Console.WriteLine(ReadLength(p));

            DisplayArea(p);
        }
    }
}
