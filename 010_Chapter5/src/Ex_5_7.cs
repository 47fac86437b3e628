using System;
namespace Chapter5
{
    public class Area
    {
        public short Base, Height;
        public double Radius;
        public short Base2;

        /// <summary>
        /// Each static accessor reads or writes the fields of the Area passed in, so derived
        /// constructors pass 'this' to fill their own inherited fields.
        /// </summary>
        public static short ReadBase(Area X)
        {
            return (X.Base);
        }

        public static void SetBase(Area X, short a) => X.Base = a;
        public static void SetBase2(Area X, short b) => X.Base2 = b;

        public static short ReadHeight(Area X)
        {
            return (X.Height);
        }

        public static void SetHeight(Area X, short h) => X.Height = h;

        public static double ReadRadius(Area X)
        {
            return (X.Radius);
        }

        public static void SetRadius(Area X, double r) => X.Radius = r;
        /// <summary>
        /// The two short fields are added as int, so the sum cannot overflow short, and the result
        /// is widened to double. For example, bases 4 and 5 give 9.0.
        /// </summary>
        public static double SumOfBases(Area X)
        {
            return (X.Base + X.Base2);
        }
        /// <summary>
        /// Shown only when a subclass does not override it, or for a plain Area instance.
        /// </summary>
        public virtual void CalculateArea() => Console.WriteLine("No Shape Found\n");
        /// <summary>
        /// Each derived constructor implicitly calls this parameterless constructor before setting
        /// fields through the static setters.
        /// </summary>
        public Area()              // Default Constructor
        {
        }
        public Area(short w, short h)   // (short, short)
        {
            Base = w;
            Height = h;
        }
        public Area(double r)          // (double)
        {
            Radius = r;
        }
        public Area(short a, short b, short h)  // (short, short, short)
        {
            Base = a;
            Base2 = b;
            Height = h;
        }
    }

    public class Parallelogram : Area
    {
        public Parallelogram(short w, short l)
        {
            SetBase(this, w);
            SetHeight(this, l);
        }
        /// <summary>
        /// The product is integer arithmetic: 5 and 5 print 25, and 5 and 6 print 30.
        /// </summary>
        public override void CalculateArea() => Console.WriteLine("Area  = " + ReadBase(this) * ReadHeight(this));
    }
    public class Triangle : Area
    {
        public Triangle(short w, short l)
        {
            SetBase(this, w);
            SetHeight(this, l);
        }
        /// <summary>
        /// Dividing by 2.0 keeps any fractional half: base 5 and height 6 print 15, and base 5 and
        /// height 5 would print 12.5.
        /// </summary>
        public override void CalculateArea() => Console.WriteLine("\n Area = " + ReadBase(this) * ReadHeight(this) / 2.0);
    }
    public class Circle : Area
    {
        public double PI = 3.1415926535897931;
        public Circle(double r)
        {
            SetRadius(this, r);
        }
        /// <summary>
        /// A radius of 3.0 prints about 28.27.
        /// </summary>
        public override void CalculateArea() => Console.WriteLine("\n Area = " + (PI * ReadRadius(this) * ReadRadius(this)));
    }
    public class Trapezoid : Area
    {
        public Trapezoid(short a, short b, short h)
        {
            SetBase(this, a);
            SetBase2(this, b);
            SetHeight(this, h);
        }
        /// <summary>
        /// SumOfBases returns double, so the halving is not truncated. Height 6 and bases 4 and 5
        /// give 6 × 9.0 / 2 = 27.
        /// </summary>
        public override void CalculateArea() => Console.WriteLine("\n Area = " + ReadHeight(this) * SumOfBases(this) / 2);

        /// <summary>
        /// The static overload takes any Area and relies on virtual dispatch to run the override of
        /// the runtime type.
        /// </summary>
        public static void CalculateArea(Area Relay) => Relay.CalculateArea();
        static void Main()
        {
            Area Area = new Area();
            Parallelogram P1 = new Parallelogram(5, 5);
            CalculateArea(P1);
            Parallelogram P2 = new Parallelogram(5, 6);
            CalculateArea(P2);
            Triangle T1 = new Triangle(5, 6);
            CalculateArea(T1);
            Circle C1 = new Circle(3.0);
            CalculateArea(C1);
            Trapezoid TZ = new Trapezoid(4, 5, 6);
            CalculateArea(TZ);
        }
    }
}
