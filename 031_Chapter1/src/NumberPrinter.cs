/*
 * Prints two integer values, both one, as two labelled console lines.
 */
using System; 
namespace Chapter1
{ 
	class NumberPrinter
	{ 
		static void Main() 
		{
			int first = 1;
			int second = 1;   
			Console.WriteLine( "The first number is " + first + "\n" + "The second number is " + second + "\n");
		}
	}
}
