/*
 * Fills a short array so each element holds its own index and prints it; with 10 elements, Main
 * writes 0 through 9 on one line.
 */
using System;

namespace Chapter5
{
    class DynamicVariables
    {
        private short[] array = new short[10];
        /// <summary>
        /// Replaces the ten-element array from the field initializer with a new one of n elements.
        /// </summary>
        public DynamicVariables(int n) => array = new short[n];
        public void SetElement(short i)
        {
            array[i] = i;
        }

        public short ReadElement(short i) => array[i];
        static void Main()
        {
            DynamicVariables a = new DynamicVariables(10);
            for (short i = 0; i < a.array.Length; i++)
            {
                a.SetElement(i);
                Console.Write("{0} ", a.ReadElement(i));
            }
            Console.WriteLine();
        }
    }
}
