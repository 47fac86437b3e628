/*
 * Builds a 5-by-6 rectangle in Main, prints its width and length through the base's static
 * readers, then prints its area.
 */
using System;
namespace Chapter5
{
   public class BaseClass // The base class.
   {
      protected short Width;  
      protected short Length;
      /// <summary>
      /// The derived constructor implicitly chains to this parameterless one before assigning the
      /// fields.
      /// </summary>
      protected BaseClass(){}
      protected BaseClass(short w, short l) // A constructor.
      {
         Width = w;
         Length = l;
      }
      protected static short ReadWidth(BaseClass X)
      {
         return X.Width;
      }
      protected static short ReadLength(BaseClass X)
      {
         return X.Length;
      }
   }   

  public class DerivedClass : BaseClass // The derived class.
   {
      private DerivedClass(short w, short l) // A constructor.
      {
         Width = w;
         Length = l;
      }
      protected static void DisplayArea(DerivedClass Y)
      {
         // Short operands are promoted to int, so 5 * 6 gives 30 without short overflow.
         Console.WriteLine("Area = " + Y.Width * Y.Length);
      }
      private static void Main() // The Main method.
      {
         DerivedClass NN = new DerivedClass(5, 6);
         Console.WriteLine(ReadWidth(NN)); // Inherited method.
         Console.WriteLine(ReadLength(NN)); // Inherited method.
         DisplayArea(NN);
      }
   }
}
