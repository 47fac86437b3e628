/*
 * Stores a byte checked to lie within 0–255; Main converts an int through a byte cast and the
 * explicit operator.
 */
using System;

namespace Chapter5
{
    class IsByte
    {
        private byte value;

        public IsByte(int value)
        {
            if (value < 0 || value > 255)
                throw new ArgumentException();
            this.value = (byte)value;
        }
        public static explicit operator IsByte(byte Byte) => new IsByte(Byte);
        public static void Main()
        {
            int number = 3;
            // The inner byte cast runs first, so the constructor's range check cannot fail here.
            IsByte converted = (IsByte)(byte)number;
        }
    }

}
