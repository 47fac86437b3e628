/*
 * Builds one account in Main and passes it twice to a console routine that checks a typed pin,
 * prints the balances, then reads a new pin and a savings deposit. Each call gets its own copy of
 * the struct, so the caller's account never changes.
 */
using System;

namespace Chapter5
{
    class AccountTeller
    {
        static void Main()
        {
            BankAccount secondMonth;

            secondMonth.pin_number = 2001;
            secondMonth.account_number = 43297L;
            secondMonth.first_name = "John";
            secondMonth.last_name = "Doe";
            secondMonth.savings = 100;
            secondMonth.checking = 112.53M;

            function(secondMonth);

            function(secondMonth);
          
        }


        static void function(BankAccount acc)
        {
            // Collect pin number from the user.
            Console.Write("Enter your pin number here: ");
            short cin = Int16.Parse(Console.ReadLine());

            // A wrong pin skips everything below and the method returns silently.
            if (cin == acc.pin_number)
            {
                Console.WriteLine("Account Number: {0}", acc.account_number);
                Console.WriteLine("Identity: {0} {1}", acc.first_name, acc.last_name);
                Console.WriteLine("savings Account Balance: {0}", acc.savings);
                Console.WriteLine("checking Account Balance: {0}", acc.checking);

                //Allow user to enter a new pin number
                Console.Write("Enter a new pin number here: ");
                acc.pin_number = Int16.Parse(Console.ReadLine());

                //Deposit checque to savings account
                Console.WriteLine("Deposit into savings account: ");
                cin = Int16.Parse(Console.ReadLine());
                // Only the local copy grows, so depositing 50 makes 150 here while Main keeps 100.
                acc.savings = acc.savings + cin;
            }



        }


    }


}
