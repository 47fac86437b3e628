/*
 * Reads a PIN and, only if it matches the one set in the struct, asks for a deposit into savings
 * and then checking, then prints both new balances. Each balance goes through deposit_ammount by
 * value, and the returned sum is stored back into the struct.
 */
using System;

namespace Chapter5
{
    class AccountDeposit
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

        static void Main()
        {
            // Only the fields that are read get assigned; the names and account number stay
            // unassigned, which C# allows because they are never read.
            BankAccount joe; //Ininitialized struct
            joe.pin_number = 2001;
            joe.savings = 0.0m;
            joe.checking = 112.53m;

            Console.Write("Enter you pin number now: ");
            // Int16.Parse throws on non-numeric input or values outside -32768 to 32767.
            Int16 pin_entered = Int16.Parse(Console.ReadLine());

            // A wrong PIN ends the program with no further output.
            if (pin_entered == joe.pin_number)
            {
                Console.WriteLine("savings");
                joe.savings = deposit_ammount(joe.savings);

                Console.WriteLine("checking");
                joe.checking = deposit_ammount(joe.checking);

                Console.WriteLine("Updating account...");
                Console.WriteLine("savings {0}", joe.savings);
                Console.WriteLine("checking {0}", joe.checking);
            }
        }

        static decimal deposit_ammount(decimal balance)
        {
            Console.WriteLine("Your current balance: {0}", balance);
            Console.Write("\nAmount to deposit: ");
            decimal deposit = Decimal.Parse(Console.ReadLine());
            // Example: a balance of 112.53 plus a deposit of 20 returns 132.53.
            balance = balance + deposit;
            return balance;
        }

    }
}
