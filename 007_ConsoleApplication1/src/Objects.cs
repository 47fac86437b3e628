using System;

namespace ConsoleApplication1
{
    public class Objects
    {
        private int Number;

        public Objects(int value) => Number = value;

        //define the + operator to act on an objects ector with an integer value
        public static Objects operator +(Objects Ob, int value)
        {
            // Returns a new instance and leaves Ob as it was. Every operator here works this way,
            // and a null Ob throws NullReferenceException.
            return new Objects(Ob.Number + value);
        }

        //define the + operator to act on an objects ector with another objects ector
        public static Objects operator +(Objects Ob, Objects Ob2)
        {
            return new Objects(Ob.Number + Ob2.Number);
        }

        //define the - operator to act on an objects ector with an integer value
        public static Objects operator -(Objects Ob, int value)
        {
            return new Objects(Ob.Number - value);
        }

        //define the - operator to act on an objects ector with another objects ector
        public static Objects operator -(Objects Ob, Objects Ob2)
        {
            return new Objects(Ob.Number - Ob2.Number);
        }

        //define the * operator to act on an objects ector with an integer value
        public static Objects operator *(Objects Ob, int value)
        {
            return new Objects(Ob.Number * value);
        }

        //define the * operator to act on an objects ector with another objects ector
        public static Objects operator *(Objects Ob, Objects Ob2)
        {
            return new Objects(Ob.Number * Ob2.Number);
        }

        //define the / operator to act on an objects ector with an integer value
        public static Objects operator /(Objects Ob, int value)
        {
            // Integer division truncates toward zero (7 / 2 gives 3), and a zero divisor throws
            // DivideByZeroException.
            return new Objects(Ob.Number / value);
        }

        //define the / operator to act on an objects ector with another objects ector
        public static Objects operator /(Objects Ob, Objects Ob2)
        {
            // Same rule, with Ob2.Number as the divisor. b stays 2 in Main, so this never divides
            // by zero there.
            return new Objects(Ob.Number / Ob2.Number);
        }

        /// <summary>
        /// Main can read the private Number because it is declared inside Objects.
        /// </summary>
        private static void Main()
        {
            //lets make 2 objects
            Objects a = new Objects(4);
            // b is never modified, since the operators return new objects.
            Objects b = new Objects(2);

            //lets test the + operator
            a.Number += 2;
            Console.WriteLine(a.Number);

            //lets test the - operator
            a.Number -= 2;
            Console.WriteLine(a.Number);

            //lets test the * operator
            a.Number *= 2;
            Console.WriteLine(a.Number);

            //lets test the / operator
            a.Number /= 2;
            Console.WriteLine(a.Number);

            //lets call the define + operator
            a += 2; //OB + 2
            // a += 2 rebinds a to the new object. a goes from 4 to 6 here, then 4, 8, 4
            // below.
            Console.WriteLine(a.Number);

            //lets call the define - operator
            a -= 2; //OB - 2
            Console.WriteLine(a.Number);

            //lets call the define * operator
            a *= 2; //OB * 2
            Console.WriteLine(a.Number);

            //lets call the define / operator
            a /= 2; //OB / 2
            Console.WriteLine(a.Number);

            //lets call the define + operator by adding b
            a += b; //OB + b
            Console.WriteLine(a.Number);

            //lets call the define - operator by subtracting b
            a -= b; //OB - b
            Console.WriteLine(a.Number);

            //lets call the define * operator by multiplying b
            a *= b; //OB * b
            Console.WriteLine(a.Number);

            //lets call the define / operator by dividing b
            a /= b; //OB / b
            Console.WriteLine(a.Number);
        }
    }
}
