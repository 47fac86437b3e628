namespace Chapter5
{
  class BankAccount
  {
    public decimal InterestRate;
    public decimal LoanRate;

    public BankAccount()
    {
      InterestRate = 0.03M;  /* Initialize the values to the */
      LoanRate     = 0.13M;  /* current bank rates */
    }

    public BankAccount(decimal IRate)
    {
      InterestRate = IRate;  /* Initialize the values to the */
      LoanRate     = 0.13M;  /* given and current bank rates */
    }

    public BankAccount(decimal IRate, decimal LoanRate)
    {
      InterestRate = IRate;  /* Initialize the values to the */
      // The parameter LoanRate hides the field of the same name here, so "this." is needed to
      // assign the field rather than the parameter.
      this.LoanRate = LoanRate;  /* given rates */
    }

    ~BankAccount()
    {
    }
  }

  class AccountDemo
  {
    static void Main()
    {
      BankAccount b = new BankAccount();
    }
  }
}
