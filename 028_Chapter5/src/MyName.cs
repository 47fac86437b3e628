/*
 * Two threads each ask for a name on the console and print either a greeting built from the
 * constructor's stored name or an exception message.
 */
using System;
using System.Threading;

namespace Chapter5 {
    class MyName {
        string name;
        protected MyName(string fn) {
            name = fn;
        }
        protected string TestName(string fn) { //Threadsafe method to test over
            // This check runs before the lock, and YourName catches the exception and prints its
            // message.
            if (fn == "Jo") throw new Exception("Welcome Home!");
            // The greeting adds the field set by the constructor, not fn. A null fn (end of input)
            // falls through to "The End".
            lock (this)
                if (fn != null) return "nice to meet you" + name; //Safeguards when other user enters in

            return "The End";
        }
        protected void YourName() {
            Console.WriteLine("What is your name?");
            // This local hides the field, so the greeting still uses the constructor's name.
            string name = Console.ReadLine();
            try {
                Console.WriteLine(TestName(name));
            } catch (Exception e) {
                Console.WriteLine(e.Message);
            }
        }

        protected static Thread[] test = new Thread[2];

        public static void Main() {
            MyName ms = new MyName("Jordan");
            MyName mb = new MyName("Rivers");


            // Main returns without joining; these foreground threads keep the process alive until
            // both finish.
            Thread ts = new Thread(new ThreadStart(ms.YourName));
            test[0] = ts;
            test[0].Start();

            Thread tb = new Thread(new ThreadStart(mb.YourName));
            test[1] = tb;
            test[1].Start();
        }
    }
}
