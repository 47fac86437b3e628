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
				// still fails in Parse. Empty or non-numeric input ends the program with its error.
				if(num.Length>0 && Char.IsNumber(num,0))
					n=Int32.Parse(num);
				else
				{
					Console.WriteLine("\nProgram Error!");
					return;
				}
				Console.Write("Enter your denominator now: ");
				num=Console.ReadLine();
				int d;
				if(num.Length>0 && Char.IsNumber(num,0))
					d=Int32.Parse(num);
				else
				{
					Console.WriteLine("\nProgram Error!");
					return;
				}

				//Catch exception thrown by not checking denominator is nonzero!
				try
				{
					Console.WriteLine("{0}",n/d);
				}
				catch(System.DivideByZeroException)
				{
					Console.WriteLine("Division by Zero attempted!\n");
					Console.Write("Please enter a new denominator now: ");
					try
					{
						// Bad input here is caught below like a second zero divisor.
						d=Int32.Parse(Console.ReadLine());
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
