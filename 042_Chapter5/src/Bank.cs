/*
 * Runs a console loop that creates or loads a single bank account record, prints it, and writes it
 * back to one fixed text file. Main keeps one BankAccount object. CreateFile fills it from prompts
 * and ReadFile fills it from the file, and SaveFile then rewrites the file. Any option other than
 * C or V ends the loop.
 */
using System;
using System.IO; 

namespace Chapter5
{ 
	class BankAccount
	{
		public string first_name; 
		public string last_name; 
		public long account_number; 
		public decimal checking; 
		public decimal savings; 
		public short pin_number; 
	}


	class BankingMenu
	{ 
		static void Main()
		{ 
			char option; 
			BankAccount account = new BankAccount();
			
			while (true)
			{
				Console.WriteLine("Enter <C> to create new file or <V> to view account");
				// char.Parse needs exactly one character, so empty or longer input throws instead
				// of ending the loop.
				option = char.Parse(Console.ReadLine()); 
				if (char.ToUpper(option) == 'C')
					CreateFile(ref account);
				else if (char.ToUpper(option) == 'V')
					ReadFile(ref account); 
				else
					break; 
				Console.WriteLine("Pin Number: {0}", account.pin_number); 
				Console.WriteLine("Account Number: {0}", account.account_number); 
				Console.WriteLine("Name: {0} {1}", account.first_name, account.last_name); 
				Console.WriteLine("Savings Balance: {0}", account.savings); 
				Console.WriteLine("Checking Balance: {0}", account.checking); 
				// With zero for both amounts the record is written as is; after CreateFile it is
				// saved twice.
				SaveFile(account, 0, 0); 
			} //while 
		}//end Main 


		static void CreateFile(ref BankAccount acc)
		{	
			Console.WriteLine("Enter Your New Pin Number: ");
			acc.pin_number = short.Parse(Console.ReadLine()); 
			Random random_number_generator = new Random(); 
			// The upper bound is exclusive, so account numbers range from 1 to 99.
			acc.account_number = random_number_generator.Next(1, 100);
			Console.WriteLine("\nYour New Account Number is: {0}", acc.account_number);
			Console.Write("\nEnter your first name: "); 
			acc.first_name = Console.ReadLine();
			Console.Write("\nEnter your last name: "); 
			acc.last_name = Console.ReadLine();
			Console.WriteLine("\nEnter Your Savings Balance: ");
			acc.savings = decimal.Parse(Console.ReadLine());
			Console.WriteLine("\nEnter Your Checking Balance: ");
			acc.checking = decimal.Parse(Console.ReadLine());
			SaveFile(acc, 0, 0); 
		} // end CreateFile


		/// <summary>
		/// The two amounts are added only to the written balances, not to acc: savings 50 with
		/// input1 10 stores 60. The line order here must match ReadFile.
		/// </summary>
		static void SaveFile(BankAccount acc, short input1, short input2)
		{ 
			// This constructor replaces any existing file content.
			StreamWriter sw = new StreamWriter("C:\\MyFile.txt");
			sw.WriteLine(acc.pin_number); 
			sw.WriteLine(acc.account_number);  
			sw.WriteLine(acc.savings + input1); 
			sw.WriteLine(acc.checking + input2); 
			sw.WriteLine(acc.first_name);
			sw.WriteLine(acc.last_name);
			sw.Close(); 
		} // end SaveFile


		/// <summary>
		/// Expects the six-line layout SaveFile writes; a missing line or non-numeric value makes
		/// Parse throw. With no file yet the account stays empty.
		/// </summary>
		static void ReadFile(ref BankAccount acc)
		{
			if (!File.Exists("C:\\MyFile.txt"))
				return;
			StreamReader sr = new StreamReader("C:\\MyFile.txt");
			acc.pin_number = short.Parse(sr.ReadLine());
			acc.account_number = Int64.Parse(sr.ReadLine());
			acc.savings = decimal.Parse(sr.ReadLine());
			acc.checking = decimal.Parse(sr.ReadLine());
			acc.first_name = sr.ReadLine();
			acc.last_name = sr.ReadLine(); 
			sr.Close(); 

		}//End ReadFile
	}
}
