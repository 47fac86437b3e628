/*
 * Builds a DerivedClass from two shorts, prints its width and length through the base-class
 * statics, then prints its area.
 */
namespace Chapter5
{
    public class BaseClass
    {
        public short Width;
        public short Length;
        /// <summary>
        /// DerivedClass's constructor implicitly calls this one before assigning the fields.
        /// </summary>
        public BaseClass() { }
        public BaseClass(short w, short l)
        {
            Width = w;
            Length = l;
        }
        public static void ReadWidth(BaseClass X) => System.Console.WriteLine(X.Width);
        public static void ReadLength(BaseClass X) => System.Console.WriteLine(X.Length);
    }
    public class DerivedClass : BaseClass
    {
        /// <summary>
        /// Private, so only code inside DerivedClass, such as Main, can construct it.
        /// </summary>
        private DerivedClass(short w, short l)
        {
            Width = w;
            Length = l;
        }
        public static void DisplayArea(DerivedClass Y) =>
            System.Console.WriteLine("Area = " + Y.Width * Y.Length);
        static void Main()
        {
            DerivedClass DerivedObject = new(5, 6);
            ReadWidth(DerivedObject);
            ReadLength(DerivedObject);
            DisplayArea(DerivedObject);
        }
    }
}
