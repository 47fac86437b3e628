/*
 * Main builds a default account struct, sets its account number and prints 1234.
 */
using System;
namespace Chapter5 {
    struct BankAccount {
        string first_name, last_name;
        long account_number;
        decimal Checking, Savings;
        short pin_number;
        static void Main() {
            // Every other field stays zero or null.
            BankAccount a = new BankAccount();
            a.account_number = 1234;
            System.Console.WriteLine(a.account_number);
        }
    }
}
