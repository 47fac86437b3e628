/*
 * Sets fields on local instances of a struct and its nested struct.
 */
namespace Chapter5
{
    struct BankAccount
    {
        public string first_name;

        public struct NestedStruct
        {
            public decimal swiss_account;
        }
    }
 
    class BankAccountDemo
    {
        static void Main()
        {
            // Struct locals need no new; assigning a field makes it usable.
            BankAccount csa;
            csa.first_name = "MR.RICH";

            BankAccount.NestedStruct nss;
            nss.swiss_account = 5000000M;
        }
    }
}
