/*
 * Holds one customer's name, account number, two decimal balances and a short pin as public
 * fields.
 */
namespace Chapter5
{
    struct BankAccount
    {
        public string first_name;
        public string last_name;
        public long account_number;
        public decimal checking;
        public decimal savings;
        public short pin_number;
    }

}
