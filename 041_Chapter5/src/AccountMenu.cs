/*
 * Loops over a menu that creates or loads one shared account and then prints it. Any other letter
 * ends the program.
 */
using System;

namespace Chapter5 {
    class AccountMenu {
        static void Main() {

            BankAccount b = new BankAccount();
            while (true) {

                Console.WriteLine("Enter <C> to create new file or <V> to view account");
                // char.Parse needs exactly one character, so empty or longer input throws instead
                // of reaching the exit branch.
                char input0 = char.Parse(Console.ReadLine());
             
                if ((char.ToUpper(input0)) == 'C') {
                        b.CreateFile(ref b);
                }
                else if ((char.ToUpper(input0)) == 'V') {
                    b.ReadFile(ref b);
                }
                else {
                    break;
                }
                // Runs after either choice.
                b.ViewFile(b);
            }
        }
    }
}
