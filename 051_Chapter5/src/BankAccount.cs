/*
 * Reads a PIN from the console and, only when it matches the fixed value, fills one BankAccount
 * struct and prints its number, name and both balances.
 */
using System;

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
      
      public static void Main()
      {
         Console.Write("Enter your pin number here (2001): ");
         // short.Parse throws on non-numeric input or values outside -32768 to 32767, so entering
         // 40000 ends with an exception.
         short number = short.Parse(Console.ReadLine());

         BankAccount m = new BankAccount();

         // Any other number prints nothing before exit.
         if(number == 2001)
         {
            m.pin_number = 2001;
            m.account_number = 43297;
            m.first_name = "John";
            m.last_name = "Doe";
            m.checking = 00.00M;
            m.savings = 112.53M;

            Console.WriteLine("Account Number: {0}", m.account_number);
            Console.WriteLine("Identity: {0} {1}", m.first_name, m.last_name );
            Console.WriteLine("Savings Account Balance: {0}", m.savings );
            Console.WriteLine("Checking Account Balance: {0}", m.checking );
         }

      }
   }
}
