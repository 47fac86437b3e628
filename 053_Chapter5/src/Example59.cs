/*
 * Holds an interest rate and a loan rate, set to fixed defaults or passed-in values; the entry
 * point builds one with defaults.
 */
namespace Chapter5
{
    sealed class BankAccount
    {
        public BankAccount() 
        {
            InterestRate=new decimal(0.03);
            LoanRate=new decimal(0.13);
        }

        public BankAccount(decimal IRate,decimal LoanRate)
        {

            InterestRate=IRate;
            // The parameter shares the field's name, so this is needed; without it the parameter
            // would be assigned to itself.
            this.LoanRate=LoanRate;
        }
        public decimal InterestRate;
        public decimal LoanRate;


    }
    class BankAccountDemo
    {
        static void Main()
        {
            BankAccount a=new BankAccount();
        }
    }
}
