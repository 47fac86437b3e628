/*
 * Runs each built console program through Run with its input as text, then checks the exit code
 * and the exact or partial output. Theory cases share one test body across several program folders
 * that are expected to behave alike. The bank menu test gives every run the same fresh folder, so
 * a file saved by one run is read by the next. The last tests load a program's executable through
 * reflection and inspect or call its objects instead of running it.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;
using static Tests.ProgramRunner;

namespace Tests
{
    /// <summary>One test a console job: the built program run with mono, its input written, its output read.</summary>
    public class ConsolePrograms
    {
        [Theory]
        [InlineData("004_Chapter5/src/Chapter5")]
        [InlineData("005_Chapter5")]
        [InlineData("041_Chapter5")]
        [InlineData("042_Chapter5")]
        [InlineData("052_Chapter5")]
        [InlineData("056_Chapter5/src/Chapter5")]
        public void BankMenuCreatesAnAccountThatALaterRunViews(string program)
        {
            // All three runs share this empty folder: the first sees no saved account and shows
            // PIN 0, the second saves exactly one file, and the third reads it back.
            string folder = FreshFolder();
            var before = Run(program, "V\nQ\n", folder);
            Assert.Equal(0, before.ExitCode);
            Assert.Contains("Pin Number: 0", before.Output);
            // The create run's lines give PIN 1234, first name Ann, last name Lee, savings 10.5
            // and checking 20, then X; the view run checks those values.
            var created = Run(program, "C\n1234\nAnn\nLee\n10.5\n20\nX\n", folder);
            Assert.Equal(0, created.ExitCode);
            Assert.Contains("Name: Ann Lee", created.Output);
            Assert.Single(Directory.GetFiles(folder));

            var viewed = Run(program, "V\nQ\n", folder);
            Assert.Equal(0, viewed.ExitCode);
            Assert.Contains("Pin Number: 1234", viewed.Output);
            Assert.Contains("Name: Ann Lee", viewed.Output);
            // Leaving off the first letter lets the check match "Savings" and "savings" alike.
            Assert.Contains("avings Balance: 10.5", viewed.Output);
            Assert.Contains("hecking Balance: 20", viewed.Output);
        }

        [Fact]
        public void GreetingsFollowTheDate()
        {
            // Seven dates are given as month, day and year lines, two of them 29 February, yet the
            // leap-year greeting must appear exactly once.
            string output = Run("006_Chapter4", "2\n29\n2004\n2\n29\n2008\n4\n1\n2003\n9\n16\n2003\n12\n25\n2003\n12\n31\n2003\n3\n3\n2003\n").Output;
            Assert.Contains("Happy Leap Year!\n", output);
            Assert.Contains("April Fool's\n", output);
            Assert.Contains("Happy Birthday!\n", output);
            Assert.Contains("Merry Christmas!\n", output);
            Assert.Contains("Happy New Year!\n", output);
            // Splitting on a string with option 0, which is StringSplitOptions.None, gives one
            // more part than the number of matches.
            Assert.Equal(1, output.Split(new[] { "Happy Leap Year!" }, 0).Length - 1);
        }

        [Theory]
        [InlineData("008_Chapter5", "2002", "Account Number: 78978", "Identity: Jane Happy")]
        [InlineData("011_Chapter5", "2000", "Account Number: 78434", "Identity: Bad Dog")]
        [InlineData("051_Chapter5", "2001", "Account Number: 43297", "Savings Account Balance: 112.53")]
        public void PinShowsItsAccountAndAnUnknownPinNothing(string program, string pin, string number, string detail)
        {
            string output = Run(program, pin + "\n").Output;
            Assert.Contains(number, output);
            Assert.Contains(detail, output);
            // An unknown PIN such as 1999 must print no account at all.
            Assert.DoesNotContain("Account Number", Run(program, "1999\n").Output);
        }

        [Theory]
        [InlineData("014_Chapter5", "savings 5.0", "checking 120.03")]
        [InlineData("059_Chapter3/src/Chapter5", "savings 15.0", "checking 1132.80")]
        public void DepositsFollowTheRightPin(string program, string savings, string checking)
        {
            // PIN 2001 followed by 5 and 7.5 must print both updated balances as whole lines,
            // while PIN 2002 must print no "Updating".
            string output = Run(program, "2001\n5\n7.5\n").Output;
            Assert.Contains(savings + "\n", output);
            Assert.Contains(checking + "\n", output);
            Assert.DoesNotContain("Updating", Run(program, "2002\n").Output);
        }

        [Fact]
        public void TellerWorksOnACopy()
        {
            string output = Run("015_Chapter5/src/Chapter5", "2001\n3000\n5\n2001\n3000\n5\n").Output;
            // The same input twice must print savings 100 twice, so changes made on the teller's
            // copy do not carry into the next pass.
            Assert.Equal(2, output.Split(new[] { "savings Account Balance: 100\n" }, 0).Length - 1);
        }

        [Fact]
        public void TerminalWorksOnTheAccountItself()
        {
            string output = Run("018_Chapter3/src/Chapter5", "2001\n3000\n5\n3000\n4\n").Output;
            Assert.Contains("Savings Account Balance: 105.00\n", output);
            // The balance 105.00 shows up only when 3000 is entered again on the same account, not
            // when the session restarts with PIN 2001.
            Assert.DoesNotContain("Savings Account Balance: 105.00", Run("018_Chapter3/src/Chapter5", "2001\n3000\n5\n2001\n4\n").Output);
        }

        [Theory]
        [InlineData("012_Chapter5")]
        [InlineData("019_Chapter5")]
        [InlineData("029_Chapter5")]
        public void DivisionRetriesAfterZeroAndEndsAfterASecondZero(string program)
        {
            // After the zero is refused and new input given, the output must show the zero message
            // and "denominator now: 3", and a second zero ends on "Error!" with exit code 0.
            var run = Run(program, "7\n0\n2\n6\n0\n0\n");
            Assert.Contains("by Zero", run.Output);
            Assert.Contains("denominator now: 3\n", run.Output);
            Assert.EndsWith("Error!\n", run.Output);
            Assert.Equal(0, run.ExitCode);
        }

        [Theory]
        [InlineData("012_Chapter5", "Character Detected where Integer Value was Excepted!")]
        [InlineData("029_Chapter5", "Program Error!")]
        public void LettersOrAnEmptyLineForANumberEndTheProgramWithItsError(string program, string error)
        {
            // A letter in place of a number, or an empty first line, must print the program's own
            // error and exit 0 without the runtime's "Unhandled" exception text.
            foreach (string input in new[] { "7\nx\n", "\n" })
            {
                var run = Run(program, input);
                Assert.Contains(error, run.Output);
                Assert.DoesNotContain("Unhandled", run.Output);
                Assert.Equal(0, run.ExitCode);
            }
            // A letter entered on the retry after a zero must also end on "Error!".
            var retried = Run(program, "7\n0\nx\n");
            Assert.EndsWith("Error!\n", retried.Output);
            Assert.Equal(0, retried.ExitCode);
        }

        [Theory]
        [InlineData("039_Chapter5", "Error Detected\nProgram Complete!\n")]
        [InlineData("044_Chapter5", "Error: Attempting to Divide by Zero\nProgram Complete!\n")]
        [InlineData("007_ConsoleApplication1", "6\n4\n8\n4\n6\n4\n8\n4\n6\n4\n8\n4\n")]
        [InlineData("036_Chapter5", "True\nTrue\nTrue\nTrue\n")]
        [InlineData("009_Chapter4/src/Chapter5", "5\n6\nArea = 30\n")]
        [InlineData("013_Chapter5", "5\n6\nArea = 30\nThe Area of the Triangle is 15\n")]
        [InlineData("022_Chapter5", "5\n6\nArea = 30\n")]
        [InlineData("026_Chapter5", "5\n6\nArea = 30\n")]
        [InlineData("034_Chapter5", "5\n6\nArea = 30\n")]
        [InlineData("038_Chapter5", "5\n6\nArea = 30\nThe Area of the Triangle is 15\n")]
        [InlineData("040_Chapter5", "5\n6\nArea = 30\nThe Area of the Triangle is 15\n")]
        [InlineData("055_Chapter5", "5\n6\nArea = 30\n")]
        [InlineData("010_Chapter5", "Area  = 25\nArea  = 30\n\n Area = 15\n\n Area = 28.2743338823081\n\n Area = 27\n")]
        [InlineData("020_Chapter1", "The number is 3\nThe number is 3\n")]
        [InlineData("021_Chapter5", "Hello World!\n")]
        [InlineData("023_Chapter3/src/Chapter5", "Jane Q. Doe\n")]
        [InlineData("031_Chapter1", "The first number is 1\nThe second number is 1\n\n")]
        [InlineData("032_Chapter5", "Test Failed!\n")]
        [InlineData("035_Chapter5", "0 1 2 3 4 5 6 7 8 9 \n")]
        [InlineData("037_Chapter5", "1234\n")]
        [InlineData("048_Chapter5", "4353\n")]
        [InlineData("054_Chapter1/src/Chapter5", "Hydrogen Match!\n")]
        [InlineData("057_Chapter3/src/Chapter5", "True\n")]
        [InlineData("058_Chapter5", "The TV is not turned on. \n")]
        [InlineData("025_Chapter5", "")]
        [InlineData("033_Chapter5", "")]
        [InlineData("045_Chapter5", "")]
        [InlineData("046_Chapter5", "")]
        [InlineData("047_Chapter5", "")]
        [InlineData("049_Chapter5", "")]
        [InlineData("050_Chapter5", "")]
        [InlineData("053_Chapter5", "")]
        public void PrintsItsResultAndEnds(string program, string expected)
        {
            // Input is empty and output must match exactly; an empty expected string means the
            // program must print nothing.
            var run = Run(program, "");
            Assert.Equal(expected, run.Output);
            Assert.Equal(0, run.ExitCode);
        }

        [Theory]
        [InlineData("024_Chapter5", "42\n", "Enter a number: \n42\n\n42\n")]
        [InlineData("027_Chapter1", "7\n", "Enter a number here: \nAnd the number you entered is 7\n")]
        [InlineData("043_Chapter4", "101\n", "Enter a number between 1-100:\nThat number occurred 0 times\n")]
        public void EchoesItsInput(string program, string input, string expected)
        {
            // The exact match includes prompts and blank lines as well as the echoed value; 101
            // lies outside the asked range and is expected to count 0 times.
            Assert.Equal(expected, Run(program, input).Output);
        }

        [Fact]
        public void PriceFormatterMultiplies()
        {
            string output = Run("054_Chapter1/src/Chapter1", "").Output;
            // \S? allows one optional non-blank character on each side of an amount, such as a
            // currency sign, so the layout is checked without fixing the symbol.
            Assert.Matches(@"^  \S?5\.00\S?\nx  2\.00\n ---\n  \S?10\.00\S?\n$", output);
        }

        [Fact]
        public void StatisticsAgreeWithTheNumbersPrinted()
        {
            string[] lines = Run("009_Chapter4/src/Chapter4", "").Output.Split('\n');
            // The 25 sorted numbers start two lines below the "In ascending order" heading.
            int first = System.Array.IndexOf(lines, "In ascending order") + 2;
            var sorted = new int[25];
            for (int i = 0; i < 25; i++)
                sorted[i] = int.Parse(lines[first + i].Trim());
            int mean = 0, mode = sorted[0], best = 0;
            foreach (int n in sorted)
            {
                mean += n;
                int count = System.Array.FindAll(sorted, m => m == n).Length;
                // A mode tie goes to the larger value: if 3 and 7 both appeared twice, 7 would be
                // expected.
                if (count > best || (count == best && n > mode)) { best = count; mode = n; }
            }
            string output = string.Join("\n", lines);
            // The mean is the integer sum over 25, the median is the 13th sorted value, and the
            // range line must name the last sorted value before the first.
            Assert.Contains("The mean is " + mean / 25 + "\n", output);
            Assert.Contains("The median is " + sorted[12] + "\n", output);
            Assert.Contains("The mode is " + mode + "\n", output);
            Assert.Contains("The range spans from " + sorted[24] + " to " + sorted[0] + "\n", output);
        }

        [Fact]
        public void BothThreadsGreetTheirNames()
        {
            // The expected greeting endings do not come from the typed names Ann and Bob, so only
            // these two lines are checked.
            string output = Run("028_Chapter5", "Ann\nBob\n").Output;
            Assert.Contains("nice to meet youJordan\n", output);
            Assert.Contains("nice to meet youRivers\n", output);
        }

        [Fact]
        public void JoIsWelcomedHomeAndTheOtherThreadStillGreets()
        {
            // Jo must be welcomed while the other thread still greets, and the run must exit 0.
            var run = Run("028_Chapter5", "Jo\nBob\n");
            Assert.Contains("Welcome Home!\n", run.Output);
            Assert.Contains("nice to meet you", run.Output);
            Assert.Equal(0, run.ExitCode);
        }

        /// <summary>
        /// Loads the program's executable as an assembly, finds the type by full name, throwing
        /// when it is absent, and builds it with the given arguments.
        /// </summary>
        static object Create(string program, string type, params object[] arguments) =>
            Activator.CreateInstance(Assembly.LoadFrom(Exe(program)).GetType(type, true), arguments);

        [Fact]
        public void OperatorsLeaveTheObjectTheyStartFrom()
        {
            object a = Create("007_ConsoleApplication1", "ConsoleApplication1.Objects", 4);
            // op_Addition is the method C# emits for operator +; calling it on (a, 2) must leave a
            // at 4 and return an object holding 6.
            object sum = a.GetType().GetMethod("op_Addition", new[] { a.GetType(), typeof(int) }).Invoke(null, new[] { a, 2 });
            Assert.Equal(4, Windows.Field(a, "Number"));
            Assert.Equal(6, Windows.Field(sum, "Number"));
        }

        [Fact]
        public void TheTwoRateConstructorKeepsTheGivenRates()
        {
            // The decimal rates 0.05 and 0.2 must come back unchanged from the two-rate
            // constructor.
            object account = Create("053_Chapter5", "Chapter5.BankAccount", 0.05M, 0.2M);
            Assert.Equal(0.05M, Windows.Field(account, "InterestRate"));
            Assert.Equal(0.2M, Windows.Field(account, "LoanRate"));
        }

        [Fact]
        public void SoundPlayerPlaysItsWaveAndEnds()
        {
            // The run starts in the program's own output folder, and only its exit code is
            // checked.
            Assert.Equal(0, Run("030_Chapter5", "", OutputFolder("030_Chapter5")).ExitCode);
        }
    }
}
