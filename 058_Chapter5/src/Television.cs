/*
 * Models a television whose overloaded operators test its power and step its channel, and Main
 * runs them on a new set.
 */
using System;
namespace Chapter5
{
    public class Television
    {
        public bool Power;
        public short Channel;

        public Television()
        {
            Channel = 2;
            Power = false;
        }

        /// <summary>
        /// Yields true when the set is off, so !tv reads as "not turned on".
        /// </summary>
        public static bool operator !(Television TV)
        {
            return !TV.Power;
        }

        /// <summary>
        /// Changes the given instance and returns that same object, so tv++ and tv-- alter the set
        /// in place.
        /// </summary>
        public static Television operator ++(Television TV)
        {
            TV.Channel++;
            return TV;
        }
        public static Television operator --(Television TV)
        {
            TV.Channel--;
            return TV;
        }

        static void Main()
        {
            Television tv = new Television();

            // A new set starts with the power off, so this message always prints.
            if (!tv)
                System.Console.Write("The TV is not turned on. \n");
            tv++;
            tv--;
        }
    }
}
