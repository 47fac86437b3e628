/*
 * Divides integers by zero to show nested exception handling: the inner handlers print a message
 * for the failure, and the outer finally prints a closing line whether or not an exception
 * escapes.
 */
using System;

namespace Chapter5
{
    public class Errors
    {
        static void Main()
        {
            int a = 8, b = 0;
            try
            {
                try
                {
                    // Integer division by zero throws DivideByZeroException, so the first catch
                    // below handles it.
                    Console.WriteLine(a/b);
                }
                catch (DivideByZeroException)
                {
                    Console.WriteLine("Error: Attempting to Divide by Zero");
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
