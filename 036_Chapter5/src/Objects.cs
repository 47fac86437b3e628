/*
 * Wraps an integer and defines ordering operators that compare instances with each other or with a
 * plain int by that integer. C# requires each operator to be declared with its opposite, so < and
 * > come in pairs, as do <= and >=.
 */
namespace Chapter5
{
    class Objects
    {
        int Number;
        public Objects(int Value) => Number = Value;

        public static bool operator >(Objects One, Objects Two)
             => One.Number > Two.Number;

        public static bool operator <(Objects One, Objects Two)
            => One.Number < Two.Number;

        /// <summary>
        /// The int overloads take the object only on the left, so 2 &lt; a has no matching
        /// operator.
        /// </summary>
        public static bool operator <(Objects One, int Value)
            => One.Number < Value;

        public static bool operator > (Objects One, int Value)
            => One.Number > Value;

        public static bool operator <=(Objects One, Objects Two)
            => One.Number <= Two.Number;

        public static bool operator >=(Objects One, Objects Two)
            => One.Number >= Two.Number;

        public static bool operator <=(Objects One, int Value)
            => One.Number <= Value;

        public static bool operator >=(Objects One, int Value)
            => One.Number >= Value;

        static void Main()
        {
            // With a holding 4 and b holding 2, True prints four times; a < 2 and a < b print
            // nothing.
            Objects a = new Objects(4);
            Objects b = new Objects(2);
            if (a > 2) System.Console.WriteLine(true);
            if (a < 2) System.Console.WriteLine(true);
            if (a >= 2) System.Console.WriteLine(true);
            if (a > b) System.Console.WriteLine(true);
            if (a < b) System.Console.WriteLine(true);
            if (a >= b) System.Console.WriteLine(true);
        }
    }
}
