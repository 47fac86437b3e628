/*
 * Checks a test atom against a few elements held by a table instance and prints which one matches.
 * Atom equality looks only at Weight, so symbol and atomic number never affect a match.
 */
using System;

namespace Chapter5
{
    public class PeriodicTable
    {
        static void Main()
        {
            // The element fields are instance fields, so a table object is needed to reach them.
            PeriodicTable CompareObj = new PeriodicTable();
            Atoms TestElement = new Atoms("XXX", 10, 1.0079M);
            // The test weight 1.0079 equals Hydrogen's, so this prints "Hydrogen Match!" even
            // though symbol and number differ.
            if (TestElement == CompareObj.Hydrogen)
                Console.WriteLine("Hydrogen Match!");
            else if (TestElement == CompareObj.Helium)
                Console.WriteLine("Helium Match!");
            else if (TestElement == CompareObj.Unnilhexium)
                Console.WriteLine("Unnilhexium Match!");
            else Console.WriteLine("You've discovered a new element! \n");
        }
        public Atoms Hydrogen = new Atoms("H", 1, 1.0079M);
        public Atoms Helium = new Atoms("He", 2, 4.0026M);
        public Atoms Lithium = new Atoms("Li", 3, 6.941M);
        public Atoms Beryllium = new Atoms("Be", 4, 9.01218M);
        public Atoms Boron = new Atoms("B", 5, 10.81M);
        /// <summary>
        /// The integer 263 converts implicitly to decimal.
        /// </summary>
        public Atoms Unnilhexium = new Atoms("Unh", 106, 263);

        public class Atoms
        {
            public string Symbol;
            public int Number;
            public decimal Weight;
            public Atoms() { }
            public Atoms(String Symbol, int Number, decimal Weight)
            {
                this.Symbol = Symbol;
                this.Number = Number;
                this.Weight = Weight;
            }
            public static bool operator ==(Atoms NE, Atoms At)
            {
                // Both operands must be non-null, since each one's Weight is read.
                return NE.Weight == At.Weight;
            }
            public static bool operator !=(Atoms NE, Atoms At)
            {
                return NE.Weight != At.Weight;
            }

            /// <summary>
            /// Hashing by Weight alone keeps this consistent with Equals and ==.
            /// </summary>
            public override int GetHashCode() => Weight.GetHashCode();
            public override bool Equals(object Ob) => Ob is Atoms && Weight == ((Atoms)Ob).Weight;
        }
    }
}
