namespace Chapter5 {
    class BankAccount {
        string first_name, last_name;
        long account_number;
        decimal checking, savings;
        short pin_number;
        static void Main() {
            Chapter5.BankAccount a = new Chapter5.BankAccount();
            a.account_number = 4353;
            System.Console.WriteLine(a.account_number);
        }
    }
}
