using System;
using System.IO;

namespace Chapter5
{
  class BankAccount
  {
    /*declare class variables*/
    protected string first_name;
    protected string last_name;
    protected long account_number;
    protected decimal checking;
    protected decimal savings;
    protected short pin_number;

    /*method to read variables form storage file*/
    void ReadFile()
    {
      /*load storage file, if one was saved yet*/
      if (!File.Exists(@"C:\MyFile.txt"))
        return;
      StreamReader file = new StreamReader(@"C:\MyFile.txt");

      /*assign variables*/
      pin_number = Int16.Parse(file.ReadLine());
      // Fields are read in the order SaveFile writes them: pin, account number, savings, checking,
      // first name, last name. Changing one order without the other misassigns fields or fails to
      // parse.
      account_number = Int64.Parse(file.ReadLine());
      savings = Decimal.Parse(file.ReadLine());
      checking = Decimal.Parse(file.ReadLine());
      first_name = file.ReadLine();
      last_name = file.ReadLine();

      /*close file*/
      file.Close();
    }

    /*method to create a new bank account*/
    public void CreateFile()
    {
      Console.WriteLine("Enter Your New Pin Number: ");
      // Int16.Parse throws on text that is not a whole number in -32768..32767. Leading zeros are
      // not kept.
      pin_number = Int16.Parse(Console.ReadLine());

      /*generate account number*/
      Random random = new Random();
      // The upper bound is exclusive, so account numbers range from 1 to 99.
      account_number = random.Next(1, 100);
      Console.WriteLine("\nYour New Account Number is: {0}", account_number);

      Console.Write("\nEnter your first name: ");
      first_name = Console.ReadLine();

      Console.Write("\nEnter your last name: ");
      last_name = Console.ReadLine();

      Console.WriteLine("\nEnter Your Savings Balance: ");
      savings = Decimal.Parse(Console.ReadLine());

      Console.WriteLine("\nEnter Your Checking Balance: ");
      checking = Decimal.Parse(Console.ReadLine());

      /*save new file*/
      SaveFile(0, 0);                            
    }
    
    /*method to save file with modifiers*/
    void SaveFile(Int16 input1, Int16 input2)
    {
      /*write file*/
      StreamWriter file = new StreamWriter(@"C:\MyFile.txt");

      /*print variables to file*/
      file.WriteLine(pin_number);
      file.WriteLine(account_number);
      // The two inputs are added to savings and checking as written. CreateFile passes 0 and 0, so
      // the entered balances are stored unchanged.
      file.WriteLine(savings+input1);
      file.WriteLine(checking+input2);
      file.WriteLine(first_name);
      file.WriteLine(last_name);

      /*close file*/
      file.Close();
    }

    /*method to display account information*/
    public void ViewFile()
    {
      /*load variables*/
      ReadFile();

      /*display information*/
      Console.WriteLine("Pin Number: {0}", pin_number);
      Console.WriteLine("Account Number: {0}", account_number);
      Console.WriteLine("Name: {0} {1}", first_name, last_name);
      Console.WriteLine("Savings Balance: {0}", savings);
      Console.WriteLine("Checking Balance: {0}", checking);
    }
  }

  class AccountMenu
  {
    static void Main()
    {
      BankAccount Account = new BankAccount();

      /*allow as many actions as user wants until another key is entered*/
      while (true)
      {
        Console.WriteLine("Enter <C> to create new file or <V> to view account");
        // Char.Parse throws unless the line is exactly one character, so an empty line raises an
        // exception rather than ending the loop.
        char command = Char.Parse(Console.ReadLine());   

        if (Char.ToUpper(command) == 'C')        
          Account.CreateFile();     
        else if (Char.ToUpper(command) != 'V')
          break;

        // This displays the record after both create and view.
        Account.ViewFile();    
      }
    }
  }
}
