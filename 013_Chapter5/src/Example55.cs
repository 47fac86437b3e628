/*
 * Computes and prints rectangle and triangle areas from a width and length stored in BaseClass's
 * two short fields. DerivedX is built through the inherited parameterless constructors, then fills
 * the fields through the public properties, which Main reads back through the protected static
 * helpers.
 */
using System;

namespace Chapter5 {

    interface BaseInterface {

        short Width {get;set;}
        short Length {get;set;}

    }

    public class BaseClass : BaseInterface {

        /// <summary>
        /// Backing fields for Width and Length; derived classes reach them only through those
        /// properties.
        /// </summary>
        private short BIWidth;
        private short BILength;

        protected BaseClass() {
        
        }

        protected BaseClass(short Width, short y) {
        
            BIWidth = Width; 
            BILength = y;
        }

        public short Width
        {
            get { return BIWidth;}
            set { BIWidth = value;}
        }

        public short Length
        {
            get { return BILength;}
            set { BILength = value;}
        }

        protected static short ReadWidth(BaseClass X) {
        
            return X.Width;

        }

        protected static short ReadLength(BaseClass X) {

            return X.Length;

        }

    }

    public class DerivedClass: BaseClass {

        protected DerivedClass(){
        
        }

        protected DerivedClass(short w, short l){
        
            Width = w;
            Length = l;
        }

        protected static void DisplayArea(DerivedClass Y) {
        
        

            Console.WriteLine("Area = " + (Y.Width * Y.Length));

        }

    }

    public class DerivedX: DerivedClass {

        /// <summary>
        /// The implicit base() chain runs first, leaving both fields zero until the setters assign
        /// w and l.
        /// </summary>
        protected DerivedX(short w, short l) {
            
            Width = w;
            Length = l;

        }

        protected static void DisplayArea(DerivedX Z) {
        
            // short times short is computed as int, so 5*6 prints "Area = 30" without short
            // overflow.
            Console.WriteLine("Area = " + (Z.Width * Z.Length));

        }

        protected static void Triangle(DerivedX Z) {
        
            // The 0.5 makes the product double; for 5 and 6 this prints 15.
            Console.WriteLine("The Area of the Triangle is " + (0.5 * Z.Width * Z.Length));
        }

        public static void Main() {

            // The constants 5 and 6 convert implicitly to short because they fit its range.
            DerivedX D1 = new DerivedX(5,6);
            
            // For D1 this prints 5, then 6.
            Console.WriteLine((int)ReadWidth(D1));
            Console.WriteLine((int)ReadLength(D1));

            DisplayArea(D1);

            Triangle(D1);
        }

    }


}
