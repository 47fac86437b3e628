using System;

namespace Chapter5 {

    class PinLookup {

        public static void Main() {

            // BankAccount is a struct, so each slot already holds a default value and its fields
            // can be set in place without new.
            BankAccount[] Person = new BankAccount[3];

            //starts users with a set amount.
            //Set up the 3 accounts for 3 user using arrays
            Person[0].pin_number = 2000;
            Person[0].account_number = 78434;
            Person[0].first_name = "Bad";
            Person[0].last_name = "Dog";
            Person[0].savings = 1000.15m;
            Person[0].checking = 43.12m;

            //another account
            Person[1].pin_number = 2001;
            Person[1].account_number = 43297;
            Person[1].first_name = "John";
            Person[1].last_name = "Doe";
            Person[1].savings = 0.0m;
            Person[1].checking = 112.53m;

            //another account
            Person[2].pin_number = 2002;
            Person[2].account_number = 78978;
            Person[2].first_name = "Jane";
            Person[2].last_name = "Happy";
            Person[2].savings = 2134.65m;
            Person[2].checking = 312.43m;

            // The loop has no exit; it prompts again after every lookup, matched or not.
            while (true) {
                /* 
                *  asks the user for input in the pin_number field
                *  read the input and store it in pin_number field. Then convert
                *  the value from a string to the numberic value.
                */
                Console.Write("Enter your pin number here: ");
                // Parse throws on empty, non-numeric or out-of-range text (Int16 holds -32768 to
                // 32767), and nothing catches it, so such input ends the program.
                Int16 pn = Int16.Parse(Console.ReadLine());

                /* 
                *  search the array of Bank account objects (in this case there
                *  are only three
                *  ------------------------------------------------------------
                *  if the search comes back with a account match on the PIN number,
                *  printout the account information. However if there is no match
                *  on any of the user accounts continue display the next message.
                */
                for (int count = 0; count < 3; count++) {
                    // Each PIN is compared with all three accounts; the bound 3 must match the
                    // array length.
                    if (pn == Person[count].pin_number) {
                        Console.WriteLine("Account Number: {0}", Person[count].account_number);
                        Console.WriteLine("Identity: {0} {1}", Person[count].first_name, Person[count].last_name);
                        Console.WriteLine("savings Account Balance: {0}", Person[count].savings);
                        Console.WriteLine("checking Account Balance: {0}", Person[count].checking);
                        // This moves on to the next index rather than leaving the loop, so every
                        // account sharing a PIN is printed.
                        continue;

                    }/* end if statement */

                }/* end for loop */

            }/* end the bank access loop */


        }/* end the main method */

    }/* end the PinLookup class definition */


    /* 
     *  define a structure for the bank access system:
     *  structure definition is like a class except that
     *  you can't create a parent/child
     *  relationship with it as you could with a class
     */
    struct BankAccount {
        public string first_name;
        public string last_name;
        public Int64 account_number;
        public decimal checking;
        public decimal savings;
        /// <summary>
        /// Int16 matches the type parsed from input, so the comparison needs no conversion.
        /// </summary>
        public Int16 pin_number;

    }/* end the bank account definition */

}/* end the name space */
