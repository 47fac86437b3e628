/*
 * Reads a month, day and year as numbers from the console, then prints a greeting for any matching
 * special date, repeating the prompts without end.
 */
using System;

namespace Chapter4 {
class Class1 {
  /// <summary>
  /// January=1 makes each later member count up from it, so February is 2 and Dec is 12.
  /// </summary>
  public enum Months { January=1, 
                February, 
                March, 
                April, 
                May, 
                June, 
                July, 
                August, 
                September, 
                October, 
                November, 
                Dec};
  public enum Year { Year2=2002,
              Year3=2003,
              LeapYear=2004};
  public enum Day { Feb29=29, 
             AprilFools=1, 
             Birthday=16, 
             XMas=25, 
             NYeve=31};
  static void Main() {
    while (true) {
      System.Console.Write("Enter the current Month (Example: \"Jan\" = 1): ");
      string input = System.Console.ReadLine();
      // int.Parse throws on text that is not a whole number, and nothing here catches it.
      int thisMth = int.Parse(input);

      System.Console.Write("What day of the Month is it? ");
      input = System.Console.ReadLine();
      int thisDay = int.Parse(input);

      System.Console.Write("What year is it 2002, 2003... ");
      input = System.Console.ReadLine();
      int thisYear = int.Parse(input);

      // Only this greeting checks the year, so it prints just for 2004.
      if ((thisMth == 2) && (thisDay == 29) && (thisYear == 2004))
     	System.Console.WriteLine("Happy Leap Year!");
      if ((thisMth == 4) && (thisDay == 1))
        System.Console.WriteLine("April Fool's");
      if ((thisMth == 9) && (thisDay == 16))
        System.Console.WriteLine("Happy Birthday!");      
      // Both December dates share one month check, and each day test stands alone.
      if (thisMth == 12) {
        if (thisDay == 25)
	  System.Console.WriteLine("Merry Christmas!");
        if (thisDay == 31)
          System.Console.WriteLine("Happy New Year!");
      }
    } // end while (true)
  } // end of Main()
} // end of Class1
} // end of Chapter4 namespace
