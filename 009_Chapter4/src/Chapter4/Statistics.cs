using System;
namespace Chapter4
{
//MEAN MEDIAN MODE and RANGE
    partial class Statistics
    {
        static void Main()
        {
            
            // The cast truncates toward zero, so values run 0 to 99.
            Random randomnum = new Random();
            short[] a= new short[25];
            
            //store in array generating random numbers
            for (int x=0; x<25; x++)
            a[x] = (short)(randomnum.NextDouble() * 100);

            //print out the original random numbers
            //then sort them and print them
            Display (a);

            //Get the mean
            Mean(a);      
            //Get the median
            Median(a);
            //Get the mode
            Mode (a);
            //Range
            Range(a);

        }//main

        //mean works
        static void Mean(short[] array)
        {
            short rval = 0;
            short subtotal= 0;
            for (int i=0; i<array.Length; i++)
                subtotal += array[i];
                 
            // Integer division drops the fraction. The array must be non-empty. At most 25 × 99 =
            // 2475 fits in a short.
            rval = (short)(subtotal/array.Length);
            Console.WriteLine("\nThe mean is " + rval);


        }//Mean

        //median works
        static void Median (short[] array)
        {
            // With 25 items the middle is index 12; an even length averages the two middle values
            // with integer division, so 40 and 45 give 42.
            if (array.Length%2 > 0)
                Console.WriteLine("The median is " + array[array.Length/2]);
            else
    Console.WriteLine("The median value is "+((array[array.Length/2-1]+array[array.Length/2])/2));

        }//Median


        //mode: the array arrives sorted, so equal values stand together
        static void Mode (short[] array)
        {
            short mode = array[0];
            int count = 0, best = 0;
            for (int i=0; i<array.Length; i++)
            {
                count = (i > 0 && array[i] == array[i-1]) ? count + 1 : 1;
                if (count > best)
                {
                    best = count;
                    mode = array[i];
                }
            }
            Console.WriteLine("The mode is " + mode);
        }//Mode

        //range works
        static void Range(short[] array)
        {
            Console.WriteLine("The range spans from {0} to {1}", array[0],
                array[array.Length-1]);
        }//range

        /// <summary>
        /// Sorts and reverses the caller's array in place, not a copy.
        /// </summary>
        static void Display(short[] my_array)
        {
            Console.WriteLine("\nRandom numbers inputted in this order\n");
            for (int x = 0; x < my_array.Length; x++)
                Console.WriteLine((int)my_array[x]);

            Array.Sort(my_array);
            Console.WriteLine("\nsorting...\n\nIn ascending order\n");
            for (int y = 0; y < my_array.Length; y++)
                Console.WriteLine ("   {0}", my_array[y]);
            Console.WriteLine("\nand in descending order\n");
            // Reversing in place leaves the array descending for every later call, so Median reads
            // the same middle values and Range prints the largest first, then the smallest.
            Array.Reverse(my_array);
            for (int z = 0; z < my_array.Length; z++)
                Console.WriteLine("   {0}", my_array[z]);
        }

    }//class Statistics

}//Chapter4
