/*
 * Tries an "as" cast from a boxed integer to string and reports the outcome.
 */
using System;

namespace Chapter5
{
	public class TestAS
	{
		public static void Main()
		{
            object a = new object();
            a = 123;
            // A boxed int isn't a string, so this yields null rather than throwing.
            string b = a as string; 
            if(b != null)
                Console.WriteLine(a);
            else
                Console.WriteLine("Test Failed!");
		}    
	}
}
