namespace Chapter5
{
    using System;
    public class MyException : ApplicationException
    {
			public MyException(string Comment) : base(Comment)
			{
			}
			}
	public class Errors
	{
		static void Main()
		{
			Errors e = new Errors();//instance of class has to be made
									   e.TryMethod();	//object to call TryMethod
		}
		public void TryMethod()
		{
			Console.WriteLine(@"Let's divide some numbers...");
			while (true)
			{
				Console.Write(@"Enter your numerator now: ");
				//Since we're working with string inputs we should use the "IsNumber" method, which takes input
				//string "s" and character position "i".
				string s = Console.ReadLine();
				int num;
				// Only the first character is checked, so input such as "12x" passes here and
				// int.Parse then throws. An empty line ends the program like a character does.
				if (s.Length > 0 && Char.IsNumber(s, 0))
					num = int.Parse(s);
				else
				{
					Console.WriteLine("\nCharacter Detected where Integer Value was Excepted!");
					return;
				}
				Console.Write(@"Enter your denominator now: ");
				s = Console.ReadLine();
				int den;
				if (s.Length > 0 && Char.IsNumber(s, 0))
					den = int.Parse(s);
				else
				{
					Console.WriteLine("\nCharacter Detected where Integer Value was Excepted!");
					return;
				}

				//Exception handling "try-catch" coding for when Denominator = 0!
				//If zero is entered in variable den, program will try to re-prompt the user for a new number.
				//If the user fails yet again and enters zero into variable den, then the second try statement will
				//catch that error and inform the user that the program operation has been terminated.
				//Division by zero will result in an undefined multiple
				try
				{
					//Test for error (division by zero)
					Console.WriteLine(num / den);
				}
				catch (DivideByZeroException)
				{
					Console.WriteLine("Division by Zero attempted!\n");
					Console.Write(@"Please enter a new denominator now: ");
					try
					{
						// This value is parsed without the digit check; bad input is caught below.
						den = int.Parse(Console.ReadLine());
						//Re-test for error (division by zero)
						Console.WriteLine(num / den);
					}
					catch //program terminates
					{
						Console.WriteLine(@"Error!");
						// Leaving the loop returns from TryMethod, which ends Main.
						break; //"Exit While"
					}

				}
				catch {
					// Any other exception from the first division is caught here, and the loop
					// repeats.
					Console.WriteLine(@"Error Detected");
				}
			}
		}
	}
}
