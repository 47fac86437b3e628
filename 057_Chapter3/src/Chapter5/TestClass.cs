using System;

namespace Chapter5
{ 
	class TestClass
	{
	}


	public class TypeCheckDemo
	{
		static public void Test(object ob) 
		{
			// The is check is true for a non-null TestClass, so Main's call prints True, while
			// null prints false.
			if (ob is TestClass)
			{
				// This cast cannot throw, because the is check has already passed.
				TestClass a = (TestClass) ob;
				Console.WriteLine("True");
			}
			else
				Console.WriteLine("false");
		} 


		static public void Main()
		{
			TestClass a = new TestClass();
			Test(a);
		}
	}
}
