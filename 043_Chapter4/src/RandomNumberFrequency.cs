using System;

namespace Chapter4
{
    class RandomNumberFrequency
    {        
        static void Main()
        {
            string input_string;


            int[] random_array = new int[100];            
            CreateArray(random_array,100);            

            Console.WriteLine("Enter a number between 1-100:");
            input_string = Console.ReadLine();
            // A non-numeric entry makes Parse throw. A number outside 1-100 is still accepted and
            // simply reports 0.
            int input = int.Parse(input_string);
            int occurrence;
            occurrence = Comparison(random_array, input, 100);
            System.Console.WriteLine("That number occurred {0} times", occurrence);
        }
        //This method fills an array
        //with random numbers between 0 and 100.
        //To generate a random number, we use the C# Random class
        static void CreateArray(int[] random_array, int size)
        {            
            Random random_number = new System.Random();
            for (int i = 0; i < size; i++)
                random_array[i] = (int)(Math.Round((random_number.NextDouble() * 100)));
        }
        //This method accepts an array, an integer, and a size.  
        //The array is traversed and the number of times the input value
        //occurs in the array is returned
        static int Comparison(int[] array, int input, int size)
        {            
            int occurrence = 0;
            // Size must not exceed the array length, or indexing throws.
            for (int i = 0; i < size; i++)
            {
                if (array[i] == input)
                    occurrence++;
            }
            return occurrence;
        }
    }
}
