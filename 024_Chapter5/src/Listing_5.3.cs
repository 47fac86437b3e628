/*
 * Reads an integer into a heap object's field, then prints it both directly and through a pointer
 * to that pinned field.
 */
using System;
using Chapter5;

namespace Chapter5
{
    class ClassFixed
    {
        public int variable;
    }
}

class FixedPointerDemo
{
    static unsafe void Main()
    {
        ClassFixed fixedClass = new ClassFixed();
        Console.Write("Enter a number: ");
        fixedClass.variable = int.Parse(Console.ReadLine());
        // The fixed block pins the object so the garbage collector cannot move it while p is in
        // use.
        fixed (int* p = &fixedClass.variable)
        {
            Console.WriteLine("\n{0}", fixedClass.variable);
            Console.WriteLine("\n{0}", *p);
        }
    }
}
