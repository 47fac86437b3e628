using System;

namespace Chapter5
{
    class BankTerminal
    {
        static void Main()
        {
            /* 
             * Here are two bank accounts. 
             * The struct is in the same namespace
             * so you do not need to call the struct
             * you can use it directly in this case...
             */
            BankAccount firstAccount;
            // Declared without new, so each field must be assigned before it is read. All six are
            // set here, which lets the struct be used as a whole.
            firstAccount.pin_number = 2001;
            firstAccount.account_number = 43297;
            firstAccount.first_name = "John";
            firstAccount.last_name = "Doe";
            firstAccount.savings = 0;
            // Decimal literals need the M suffix. The 0 above converts implicitly.
            firstAccount.checking = 112.53M;
            BankAccount secondAccount;
            secondAccount.pin_number = 2002;
            secondAccount.account_number = 78978;
            secondAccount.first_name = "Jane";
            secondAccount.last_name = "Happy";
            secondAccount.savings = 312.43M;
            secondAccount.checking = 2134.65M;

            // Ask the visitor to input their
            // PIN number
            Console.Write("\nEnter your pin number here: ");
            // Int16.Parse throws on text that is not a whole number, on values outside -32768 to
            // 32767, and on null when input has ended, so nothing further runs.
            short input = Int16.Parse(Console.ReadLine());

            // decide what to do with the information
            if (input == firstAccount.pin_number)
            {
                Console.WriteLine("Account Number: {0}", firstAccount.account_number);
                Console.WriteLine("Identity: {0} {1}", firstAccount.first_name, firstAccount.last_name);
                Console.WriteLine("Savings Account Balance: {0}", firstAccount.savings);
                Console.WriteLine("Checking Account Balance: {0}", firstAccount.checking);
            }
            else if (input == secondAccount.pin_number)
            {
                Console.WriteLine("Account Number: {0}", secondAccount.account_number);
                Console.WriteLine("Identity: {0} {1}", secondAccount.first_name, secondAccount.last_name);
                Console.WriteLine("Savings Account Balance: {0}", secondAccount.savings);
                Console.WriteLine("Checking Account Balance: {0}", secondAccount.checking);
            }
        }
    }

    // create structure for the bank
    struct BankAccount
    {
        public String first_name;
        public String last_name;
        public long account_number;
        public decimal checking;
        public decimal savings;
        /// <summary>
        /// As a short, the PIN range matches what Int16.Parse accepts.
        /// </summary>
        public short pin_number;
    }
} // end namespace
