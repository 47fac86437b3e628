/*
 * Prompts for a number, then reads one character from standard input and echoes it back.
 */
using System;

namespace Chapter1
{
    class ConsoleCharacterEcho
    {
        static void Main()
        {
            Console.WriteLine("Enter a number here: ");
	    char ch;
            // Read takes only the next character's code, so typing 42 echoes just 4.
            ch = (char) Console.Read();
            Console.WriteLine("And the number you entered is " + ch);
        }
    }
} 
