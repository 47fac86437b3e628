namespace Chapter5 {
    class DepositProgram {
        /// <summary>
        /// Value-type struct, so each field must be assigned before it is read; Main only assigns
        /// pin, savings and checking, so the name and account fields stay unassigned.
        /// </summary>
        private struct BankAccount { //name of structure
            public string first_name;
            public string last_name;
            public long account_number;
            public decimal checking;
            public decimal savings;
            public short pin_number;
        }
        static void Main() { //beginning of Main function
            BankAccount account1; //set as account1 for bankaccount structure
            account1.pin_number = 2001; //declare account1 pin number equal to 2001
            account1.savings = 10.0M;   //declare account1 savings equal to 10.0M
            account1.checking = 1125.30M; //declare account1 checking equal to 1125.30M

            System.Console.Write("Enter you pin number now: ");
            // short.Parse throws on empty, non-numeric or out-of-range input such as 40000, ending
            // the program before any balance is shown.
            short pin = short.Parse( System.Console.ReadLine() );

            if (pin == account1.pin_number) { 
                System.Console.WriteLine("savings");
                // Passing the field by ref lets the deposit land in account1 itself rather than a
                // copy.
                function(ref account1.savings);
                System.Console.WriteLine("checking\n");
                function(ref account1.checking);
                System.Console.WriteLine("Updating account...");
                System.Console.WriteLine("savings {0}", account1.savings);
                System.Console.WriteLine("checking {0}", account1.checking); 
            }
        }
        private static void function(ref decimal balance) { //beginning of function for balance
            System.Console.WriteLine("Your current balance: {0}", balance); 
            System.Console.WriteLine("Amount to deposit: "); 
            decimal deposit = decimal.Parse(System.Console.ReadLine());
            // A negative amount parses and lowers the balance, e.g. 10.0 + -15 gives -5.0.
            balance = balance + deposit; //balance variable equals balance +deposit
        }
    }
}
