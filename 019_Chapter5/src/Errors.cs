/*
 * Reads integer pairs from the console in an endless loop and prints their quotient, allowing one
 * retry with a new denominator after a division by zero.
 */
using System;

namespace Chapter5
{
    public class Errors
    {
        static void Main()
        {
            Console.WriteLine("Let's divide some numbers...");
            while (true)
            {
                Console.Write("Enter your numerator now: ");
                var a = int.Parse(Console.ReadLine());

                Console.Write("Enter your denominator now: ");
                var b = int.Parse(Console.ReadLine());

                try
                {
                    // Integer division truncates toward zero: 7 and 2 print 3.
                    Console.WriteLine(a/b);
                }
                catch (DivideByZeroException)
                {
                    Console.WriteLine("Division by Zero Attempted!\n");
                    Console.Write("Please enter a new denominator now: ");
                    b = int.Parse(Console.ReadLine());
                    try
                    {
                        Console.WriteLine(a/b);
                    }
                    catch
                    {
                        Console.WriteLine("Error!");
                        // Breaking out of the while loop is the only normal way Main returns.
                        break;
                    }
                }
                catch
                {
                    // Any other exception from the first division, such as OverflowException from
                    // int.MinValue / -1, lands here and the loop continues.
                    Console.WriteLine("Error Detected");
                }
            }
        }
    }
}
