using System;
namespace Chapter5
{
	public class Errors
	{
		static void Main()
		{
			Console.WriteLine("Let's divide some numbers...");
			for(;;)
			{
				Console.Write("Enter your numerator now: ");
				string num=Console.ReadLine();
				int n;
				// Only the first character is checked, so input like "5x" or an overflowing number
				// still fails in Parse, and empty input throws here. Non-numeric input throws
				// outside any try, ending the program.
				if(Char.IsNumber(num,0))
					n=Int32.Parse(num);
				else
					throw new System.DivideByZeroException("\nProgram Error!");
				Console.Write("Enter your denominator now: ");
				num=Console.ReadLine();
				int d;
				if(Char.IsNumber(num,0))
					d=Int32.Parse(num);
				else
					throw new System.DivideByZeroException("\nProgram Error!");

				//Catch exception thrown by not checking denominator is nonzero!
				try
				{
					Console.WriteLine("{0}",n/d);
				}
				catch(System.DivideByZeroException)
				{
					Console.WriteLine("Division by Zero attempted!\n");
					Console.Write("Please enter a new denominator now: ");
					// This Parse is not inside a try, so bad input here ends the program.
					d=Int32.Parse(Console.ReadLine());
					try
					{
						Console.WriteLine("{0}",n/d);
					}
					catch
					{
						Console.WriteLine("Error!");
						// Leaves the endless loop, ending Main after a second zero divisor.
						break;
					}
				}
				catch
				{
					Console.WriteLine("Error Detected");
				}
			}
		}
	}	
}	
