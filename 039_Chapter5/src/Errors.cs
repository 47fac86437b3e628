/*
 * Divides 8 by 0 inside nested try blocks: the inner catch reports the error, then the outer
 * finally prints its message either way.
 */
using System;
namespace Chapter5
{
    public class Errors
    {
        static void Main()
        {
            //Declare Variables
            int dividend = 8;
            int divisor = 0;

            try
            {
                try
                {
                    // Integer division by zero throws here, so control jumps to the catch below.
                    Console.WriteLine(dividend / divisor);
                }
                catch
                {
                    Console.WriteLine("Error Detected");
                }
            }
            finally
            {
                Console.WriteLine("Program Complete!");
            }
        }
    }
}
