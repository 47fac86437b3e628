/*
 * Program entry point; it creates one BankAccount and then returns.
 */
namespace Chapter5
{
    class AccountDemo
    {
        static void Main()
        {
            BankAccount acc = new BankAccount();
        }
    }
}
