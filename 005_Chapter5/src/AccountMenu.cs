/*
 * Repeatedly fills one account from the keyboard or the saved file, then prints it and rewrites
 * the file unchanged.
 */
using System;

namespace Chapter5
{
	class AccountMenu
	{
		static void Main()
		{
			BankAccount myAccount = new BankAccount();
			while(true)
				{
					Console.WriteLine("Enter <C> to create new file or <V> to view account");
					// Parse throws unless the input is one character; keys other than C or V end
					// the loop.
					char key = char.Parse(Console.ReadLine());
					if(Char.ToUpper(key) == 'C')
						{
							myAccount.CreateFiles(ref myAccount);
						}
					else if(Char.ToUpper(key) == 'V')
						{
							myAccount.ReadFiles(ref myAccount);
						}
					else
					{
						break;
					}
					myAccount.ViewFiles(myAccount);
					myAccount.SaveFiles(myAccount, 0, 0);
				}
		}
	}
}
