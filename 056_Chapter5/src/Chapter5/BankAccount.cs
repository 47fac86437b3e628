/*
 * Keeps one account's PIN, account number, names and two balances, and moves them between the
 * console and a single text file at a fixed path. CreateFile fills the fields from console input
 * and then saves them. SaveFile writes six lines, and ReadFile reads them back in the same order,
 * so the two orders must stay in step. ViewFile prints whatever the account holds.
 */
using System;
using System.IO;

namespace Chapter5
{
    class BankAccount
    {
        protected string first_name;
        protected string last_name;
        protected long account_number;
        protected decimal checking;
        protected decimal savings;
        protected short pin_number;

        public void CreateFile(ref BankAccount acc)
        {
            Console.WriteLine("Enter Your New Pin Number: ");
            acc.pin_number = short.Parse(Console.ReadLine());

            Random num = new Random();
            // Next(1, 100) excludes its upper bound, so the account number is from 1 to 99.
            acc.account_number = num.Next(1, 100);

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
        }

        /// <summary>
        /// The two amounts are added only to the balances written out, not to the fields: savings
        /// 50 with input1 5 writes 55, while acc.savings stays 50.
        /// </summary>
        public void SaveFile(BankAccount acc, short input1, short input2)
        {
            // This constructor creates the file or overwrites it, so each save replaces the
            // previous account.
            StreamWriter sw = new StreamWriter(@"C:\MyFile.txt");

            sw.WriteLine((int)acc.pin_number);
            sw.WriteLine(acc.account_number);
            sw.WriteLine(acc.savings + input1);
            sw.WriteLine(acc.checking + input2);
            sw.WriteLine(acc.first_name);
            sw.WriteLine(acc.last_name);

            sw.Close();
        }

        public void ReadFile(ref BankAccount acc)
        {
            // opens an account file to read; with no file yet the account stays empty
            if (!File.Exists(@"C:\MyFile.txt"))
                return;
            // A file with fewer than four numeric lines makes the parse calls below throw.
            StreamReader sr = new StreamReader(@"C:\MyFile.txt");

            // reads the data from the file and stores it in the account
            acc.pin_number = short.Parse(sr.ReadLine());
            acc.account_number = long.Parse(sr.ReadLine());
            acc.savings = decimal.Parse(sr.ReadLine());
            acc.checking = decimal.Parse(sr.ReadLine());

            acc.first_name = sr.ReadLine();
            acc.last_name = sr.ReadLine();

            // closes the file
            sr.Close();
        }

        public void ViewFile(BankAccount acc)
        {
            Console.WriteLine("Pin Number: {0}", acc.pin_number);
            Console.WriteLine("Account Number: {0}", acc.account_number);
            Console.WriteLine("Name: {0} {1}", acc.first_name, acc.last_name);
            Console.WriteLine("Savings Balance: {0}", acc.savings);
            Console.WriteLine("Checking Balance: {0}", acc.checking);
        }
    }
}
