/*
 * Main builds one account and passes it by reference to a pin check twice, so a pin changed or a
 * deposit made in the first call applies in the second. On a matching pin, the check prints the
 * account and then updates its pin and savings.
 */
namespace Chapter5
{
    struct BankAccount
    {
        public string first_name;
        public string last_name;
        public long account_number;
        public decimal Checking;
        public decimal Savings;
        public short pin_number;
    };

    class BankTerminal {
        static void Main() {
            // Every field is assigned before the ref call, because a struct local must be
            // definitely assigned before it can be passed by ref.
            BankAccount acc;
            acc.pin_number = 2001;
            acc.account_number = 43297;
            acc.first_name = "John";
            acc.last_name = "Doe";
            acc.Savings = 100.00m;
            acc.Checking = 112.53m;
            // The ref is needed because BankAccount is a value type; without it, the changes would
            // be made to a copy.
            function(ref acc);
            function(ref acc);
        }

        static void function(ref BankAccount acc) {
            System.Console.WriteLine("Enter your pin number here: ");
            // short.Parse throws on text that is not a number or lies outside -32768..32767.
            short input = short.Parse(System.Console.ReadLine());
            
            if(input == acc.pin_number) {
                System.Console.WriteLine ("Account Number: {0}", acc.account_number);
                System.Console.WriteLine ("Identity: {0} {1}", acc.first_name, acc.last_name); 
                System.Console.WriteLine ("Savings Account Balance: {0}", acc.Savings);
                System.Console.WriteLine ("Checking Account Balance: {0}", acc.Checking);
                System.Console.Write("Enter a new pin number here: ");
                acc.pin_number = short.Parse(System.Console.ReadLine());
                System.Console.WriteLine("Deposit into savings account: ");
                // The deposit reuses the short, so only whole amounts are accepted; entering 50
                // turns savings of 100.00 into 150.00.
                input = short.Parse(System.Console.ReadLine());
                acc.Savings = acc.Savings + input;
            }
        }
    }
}
