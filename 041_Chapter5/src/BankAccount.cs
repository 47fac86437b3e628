/*
 * Holds one account's details and moves them between console prompts, a fixed text file and
 * console output. CreateFile fills the fields from prompts and saves them, ReadFile restores them
 * from that file, and ViewFile prints whatever the fields hold. The file stores one value per
 * line, so the write order in SaveFile and the read order in ReadFile must stay the same.
 */
using System;
using System.IO;

namespace Chapter5 {
    class BankAccount {

        protected string first_name;
        protected string last_name;
        protected long account_number;
        protected decimal checking;
        protected decimal savings;
        protected short pin_number;

        public void ReadFile(ref BankAccount acc) {

            // With no file yet the account stays empty.
            if (!File.Exists(@"C:\MyFile.txt"))
                return;
            var bankAccount = new StreamReader(@"C:\MyFile.txt");

            // Reads back in SaveFile's order: pin, account number, savings, checking, first name,
            // last name. A missing or non-numeric line throws.
            acc.pin_number = short.Parse(bankAccount.ReadLine());
            acc.account_number = long.Parse(bankAccount.ReadLine());
            acc.savings = decimal.Parse(bankAccount.ReadLine());
            acc.checking = decimal.Parse(bankAccount.ReadLine());
            acc.first_name = bankAccount.ReadLine();
            acc.last_name = bankAccount.ReadLine();

            bankAccount.Close();
        }

        /// <summary>
        /// Adds input1 to savings and input2 to checking only in the written text, leaving the
        /// fields unchanged; with savings 100 and input1 25 the file gets 125.
        /// </summary>
        void SaveFile(BankAccount acc, short input1, short input2) {

            var bankAccount = new StreamWriter(@"C:\MyFile.txt");

            bankAccount.WriteLine(acc.pin_number);
            bankAccount.WriteLine(acc.account_number);
            bankAccount.WriteLine(acc.savings + input1);
            bankAccount.WriteLine(acc.checking + input2);
            bankAccount.WriteLine(acc.first_name);
            bankAccount.WriteLine(acc.last_name);

            bankAccount.Close();
        }

        public void CreateFile(ref BankAccount acc) {

            Console.WriteLine("Enter Your New Pin Number: ");
            acc.pin_number = short.Parse(Console.ReadLine());

            Random r = new Random();
            // Next's upper bound is exclusive, so numbers run from 1 to 99.
            acc.account_number = r.Next(1, 100);
            Console.WriteLine("\nYour New Account Number is: {0}", acc.account_number);

            Console.Write("\nEnter your first name: ");
            acc.first_name = Console.ReadLine();

            Console.Write("\nEnter your last name: ");
            acc.last_name = Console.ReadLine();

            Console.WriteLine("\nEnter Your Savings Balance: ");
            acc.savings = decimal.Parse(Console.ReadLine());

            Console.WriteLine("\nEnter Your Checking Balance: ");
            acc.checking = decimal.Parse(Console.ReadLine());

            // Zero adjustments save the balances exactly as entered.
            SaveFile(acc, 0, 0);

        }

        public void ViewFile(BankAccount acc) {

            Console.WriteLine("Pin Number: {0}", acc.pin_number);
            Console.WriteLine("Account Number: {0}", acc.account_number);
            Console.WriteLine("Name: {0} {1}", acc.first_name, acc.last_name);
            Console.WriteLine("Savings Balance: {0}", acc.savings);
            Console.WriteLine("Checking Balance: {0}", acc.checking);

        }
    }
}
