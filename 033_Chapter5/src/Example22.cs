namespace Chapter5 {
    class BankAccountDemo {
        static void Main() {
            BankAccount a = new BankAccount();
        }
    
    }
    class BankAccount {
        /// <summary>
        /// Field initializers run before every constructor body, so each account starts with these
        /// rates.
        /// </summary>
        public decimal InterestRate = .03m;
        public decimal LoanRate = .13m;
        public BankAccount() {

        }
        public BankAccount(decimal IRate) {
            

        }
        /// <summary>
        /// The LoanRate parameter hides the field; use this.LoanRate here to reach the field.
        /// </summary>
        public BankAccount(decimal IRate, decimal LoanRate) {
         
        }
    }
}
