using System;

namespace Chapter1
{
    class IncrementDemo
    {
        static void Main(string[] args)
        {
            int number = 1;
            // Postfix result is unused here; number becomes 2.
            number++;

            // Prefix increments before concatenating, printing 3; line below also prints 3.
            Console.WriteLine("The number is " + ++number);

            Console.WriteLine("The number is " + number);
        }
    }
}
