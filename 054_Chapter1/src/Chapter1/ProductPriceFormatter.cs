/*
 * Multiplies a price by a quantity and prints the result as a small receipt on the console.
 */
using System;

namespace Chapter1
{
    class ProductPriceFormatter
    {
        static void Main()
        {
            float price = 5f;
            float quantity = 2f;
            float total = price * quantity;

            // C2 prints culture-dependent currency with two decimals, and width 3 right-aligns
            // values shorter than three characters.
            System.Console.WriteLine("  {0,3:C2}\nx  {1,3:F}\n ---\n  {2,3:C2}",
                price, quantity, total);
        }
    }
}
