/*
 * Prints "Jane Q. Doe" and a newline by passing a three-element array to a params method that
 * writes each element unseparated.
 */
using System;
namespace Chapter5
 {
 public class ParamsDemo
   {
   public static void Params (params string[] list)
     {
     foreach (string item in list)
       Console.Write("{0}",(object) item);
     }

   public static void Main( )
     {
     string[] names = new string[3] {"Jane ", "Q. ", "Doe\n"};
     // An existing array passed to a params parameter is used as the list itself.
     Params(names);
     }
   }
 }
