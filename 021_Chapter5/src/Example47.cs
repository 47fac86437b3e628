namespace Chapter5
{
    public class Delegates
    {
        private static void Main() => TryDelegate();
        public static void TryDelegate() =>  System.Console.WriteLine("Hello World!");

    }
    /// <summary>
    /// Its parameterless void signature matches the method TryDelegate, which can be assigned to
    /// it.
    /// </summary>
    public delegate void TryDelegate();
}
