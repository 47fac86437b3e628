/*
 * Holds one customer's PIN, account number, names and two balances, and moves them between the
 * console and a six-line text file. ReadFiles parses the file by position, so its line order must
 * match what SaveFiles writes.
 */
using System;
using System.IO; 
namespace Chapter5
{
	class BankAccount
	{
		
		protected internal string first_name; 
		protected internal string last_name;
		protected internal long account_number;
		protected internal decimal Checking;
		protected internal decimal Savings;
		/// <summary>
		/// Stored as a short, so a PIN above 32767 fails to parse and leading zeros are dropped:
		/// 0123 reads back as 123.
		/// </summary>
		protected internal short pin_number;
		
		/// <summary>
		/// Reads the six lines in the order SaveFiles writes them: PIN, account number, savings,
		/// checking, first name, last name. With no file yet the account stays empty; a
		/// non-numeric line throws.
		/// </summary>
		internal void ReadFiles(ref BankAccount acc)
		{
			if (!File.Exists("C:\\MyFile.txt"))
				return;
			StreamReader sr = new StreamReader("C:\\MyFile.txt");
			acc.pin_number = Int16.Parse(sr.ReadLine());
			acc.account_number = long.Parse(sr.ReadLine());
			acc.Savings = decimal.Parse(sr.ReadLine());
			acc.Checking = decimal.Parse(sr.ReadLine());
			acc.first_name = sr.ReadLine();
			acc.last_name = sr.ReadLine();
			sr.Close();
		}
		
		internal void CreateFiles(ref BankAccount acc)
		{
			Console.WriteLine("Enter Your New Pin Number: ");
			acc.pin_number = Int16.Parse(Console.ReadLine());
			Random r = new Random();
			// NextDouble gives [0,1); scaling to [0,100), rounding to 0..100 and adding one yields
			// 1..101, e.g. 0.996 → 99.6 → 100 → 101.
			acc.account_number = (long)(Math.Round((r.NextDouble() * 100),0))+1;
			Console.WriteLine("\nYour New Account Number is: {0}", acc.account_number);
			Console.Write("\nEnter your first name: ");
			acc.first_name = Console.ReadLine();
			Console.Write("\nEnter your last name: ");
			acc.last_name = Console.ReadLine();
			Console.WriteLine("\nEnter Your Savings Balance: ");
			acc.Savings = decimal.Parse(Console.ReadLine());
			Console.WriteLine("\nEnter Your Checking Balance: ");
			acc.Checking = decimal.Parse(Console.ReadLine());
			SaveFiles(acc,0,0);
		}
		/// <summary>
		/// The two offsets are added to savings and checking only in the written text, so the
		/// object's fields keep their values. StreamWriter replaces any earlier file.
		/// </summary>
		internal void SaveFiles(BankAccount acc,Int16 input1,Int16 input2)
		{
			StreamWriter sw = new StreamWriter("C:\\MyFile.txt");
			sw.WriteLine(acc.pin_number);
			sw.WriteLine(acc.account_number);
			sw.WriteLine(acc.Savings+input1);
			sw.WriteLine(acc.Checking+input2);
			sw.WriteLine(acc.first_name);
			sw.WriteLine(acc.last_name);
			sw.Close();
		}
		
		internal void ViewFiles(BankAccount acc)
		{
			Console.WriteLine("Pin Number: {0}", acc.pin_number);
			Console.WriteLine("Account Number: {0}", acc.account_number);
			Console.WriteLine("Name: {0} {1}",acc.first_name,acc.last_name);
			Console.WriteLine("Savings Balance: {0}",acc.Savings);
			Console.WriteLine("Checking Balance: {0}",acc.Checking);
		}
	}
}
