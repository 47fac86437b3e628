/*
 * Account holding two public, writable decimal rates, each converted from a double literal.
 */
namespace Chapter5
{
    class BankAccount
    {
        public decimal InterestRate = new decimal(.03);
        public decimal LoanRate = new decimal(.13);

        
    }
}
