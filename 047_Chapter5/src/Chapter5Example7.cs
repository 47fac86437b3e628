/*
 * Models an account as two public decimal rates, set by three constructors that fill in a default
 * for any rate not passed, and a Main that creates three accounts and reassigns references between
 * them.
 */
namespace Chapter5
{
    class BankAccount
    {
        // constructors

        public BankAccount()
        {
            InterestRate = 0.03M;
            LoanRate = 0.13M;
        }
        public BankAccount(decimal IRate)
        {
            InterestRate = IRate;
            LoanRate = 0.13M;
        }
        public BankAccount(decimal IRate, decimal LoanRate)
        {
            InterestRate = IRate;
            // The this prefix is required because the parameter hides the field.
            this.LoanRate = LoanRate;
        }

        // variables
        
        public decimal InterestRate;
        public decimal LoanRate;
    }

    class BankAccountDemo
    {
        static void Main()
        {
            BankAccount Account1 = new BankAccount();
            // default constructor is used

            BankAccount Account2 = new BankAccount();
            // default constructor is used

            BankAccount Account3 = new BankAccount(23M);
            // single parameter constructor is used

            Account1 = Account2;
            // Account1 now refers to Account3's object, whose InterestRate is 23.
            Account1 = Account3;
        }
    }
}
