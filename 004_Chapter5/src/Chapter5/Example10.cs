/*
 * Keeps one bank account record through a console loop that asks the user to create an account or
 * view the stored one, prints it and writes it back to a fixed text file. CreateFile fills every
 * field from input and saves. Main's single local account is passed to CreateFile by out and to
 * ReadFile by ref, so it carries over between passes.
 */
using System;
using System.IO;

namespace Chapter5
{
	struct BankAccount 
	{ 
		public string first_name;
		public string last_name;
		public long account_number;
		public decimal checking;
		public decimal savings;
		public short pin_number;
	}
	class AccountConsole
	{
		static void Main()
		{
		// A struct local needs every field assigned before it can go to ReadFile by ref. These
		// defaults are also what gets shown when no file exists.
		BankAccount bnk_ac;		
        bnk_ac.pin_number = 0;
        bnk_ac.first_name = "";
        bnk_ac.last_name = "";
        bnk_ac.account_number = 0;
        bnk_ac.checking = 000;
        bnk_ac.savings = 000;

while (true)
{
			System.Console.WriteLine("Enter <C> to create new file or <V> to view account");
			// char.Parse throws unless the line is exactly one character, so an empty or longer
			// entry ends the program with an exception.
			char my_input = char.Parse(Console.ReadLine());

			// Any other single character, in either case, ends the program.
			if (char.ToUpper(my_input) == 'C') 
				CreateFile(out bnk_ac);			    
			else if (char.ToUpper(my_input) == 'V')  
				ReadFile(ref bnk_ac);	
			else 
				return;

			System.Console.WriteLine("Pin Number: {0}", bnk_ac.pin_number);
			System.Console.WriteLine("Account Number: {0}", bnk_ac.account_number);
			System.Console.WriteLine("Name: {0} {1}", bnk_ac.first_name, bnk_ac.last_name);
			System.Console.WriteLine("savings Balance: {0}", bnk_ac.savings);
			System.Console.WriteLine("checking Balance: {0}", bnk_ac.checking);
			
			SaveFile(bnk_ac, 0, 0);
}
		}

		
		static void CreateFile( out BankAccount acc)
		{	
			System.Console.WriteLine("Enter Your New Pin Number: ");
			acc.pin_number = short.Parse(System.Console.ReadLine());

			Random rand = new Random();
			// Next excludes its upper bound, so the account number falls from 1 to 99.
			acc.account_number = rand.Next(1, 100);
		
			Console.WriteLine("\nYour New Account Number is: {0}", acc.account_number);

			Console.Write("\nEnter your first name: ");
			acc.first_name = Console.ReadLine();

			Console.Write("\nEnter your last name: ");
			acc.last_name = Console.ReadLine();
			
			Console.WriteLine("\nEnter your savings Balance: ");
			acc.savings = decimal.Parse(Console.ReadLine());

			Console.WriteLine("\nEnter your checking Balance: ");
			acc.checking = decimal.Parse(Console.ReadLine());

			SaveFile(acc, 0, 0);
		}
   
		/// <summary>
		/// Overwrites the file with six lines: pin, account number, savings plus input1, checking
		/// plus input2, first name and last name.
		/// </summary>
		static void SaveFile( BankAccount acc, short input1, short input2)
		{
			StreamWriter WriteToFile;
			WriteToFile = new StreamWriter(@"C:\MyFile.txt");
			
            WriteToFile.WriteLine(acc.pin_number);
            WriteToFile.WriteLine(acc.account_number);
            WriteToFile.WriteLine(acc.savings + input1);
            WriteToFile.WriteLine(acc.checking + input2);
            WriteToFile.WriteLine(acc.first_name);
            WriteToFile.WriteLine(acc.last_name);

            WriteToFile.Close();
		}

		static void ReadFile(ref BankAccount acc)
		
        {
			// Lines are read in the order SaveFile writes them; changing either order breaks the
			// other. With no file yet the account stays empty.
			if (!File.Exists(@"C:\MyFile.txt"))
				return;
			StreamReader FileRead = new StreamReader(@"C:\MyFile.txt");
            acc.pin_number       = short.Parse(FileRead.ReadLine());
            acc.account_number   = long.Parse(FileRead.ReadLine());
            acc.savings          = decimal.Parse(FileRead.ReadLine());
            acc.checking         = decimal.Parse(FileRead.ReadLine());
			acc.first_name       = FileRead.ReadLine();
			acc.last_name        = FileRead.ReadLine();
            FileRead.Close();
		}
	}
}
