/*
 * Wraps a byte and returns it through an implicit conversion, shown in Main.
 */
using System;

namespace Chapter5 {
    class IsByte {
        byte value;
        public IsByte(byte value) => this.value = value;
        public static implicit operator byte(IsByte Byte) => Byte.value;
        public static void Main() {
            var wrapped = new IsByte(3);
            // This cast calls the implicit operator, since no explicit one exists.
            var converted = (byte)wrapped;
        }
    }
}
