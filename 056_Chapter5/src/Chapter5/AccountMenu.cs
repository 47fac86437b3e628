using System;

namespace Chapter5
{
    class AccountMenu
    {
        static void Main()
        {
            BankAccount acc = new BankAccount();

            while (true)
            {
                Console.WriteLine("Enter <C> to create new file or <V> to view account");
                // char.Parse throws unless the input is exactly one character.
                char choice = char.Parse(Console.ReadLine());

                if (char.ToUpper(choice) == 'C') // checks to see if the input is C or c
                    acc.CreateFile(ref acc);
                else if (char.ToUpper(choice) == 'V') // checks to see if the input is V or v
                    acc.ReadFile(ref acc);
                else // exits otherwise
                    break;

                // Both branches fall through to here, so the account is shown and saved again
                // after either a create or a view.
                acc.ViewFile(acc);
                acc.SaveFile(acc, 0, 0);
            }
        }
    }
}
