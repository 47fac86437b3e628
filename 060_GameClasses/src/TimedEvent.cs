namespace GameClasses
{
	/// <summary>
	/// A tick handler that can be used to pass a function pointer to a TimedEvent instance
	/// </summary>

	public delegate void TickHandler(TimedEvent e, object payload);

	/// <summary>
	/// A generic class that can be used by the timer to invoke an event at a particular
	/// point after it's registered with the timer. This class allows for additional ancillary
	/// objects which may complete an event with a 'payload'. For example, if an event is
	/// to be invoked frequently, a null reference can be passed to the tick handler.
	/// </summary>

	public class TimedEvent
	{
		/// <summary>
		/// The timer will invoke the timed event on this count.
		/// </summary>

		public int ticks;

		/// <summary>
		/// Internal tick counter.
		/// </summary>
		
		public int tickCounter;

		/// <summary>
		/// If this flag is enabled, that means only the leading ticks variable will
		/// automatically be used to invoke the event. That is, when the countdown
		/// is to zero, then the event will cease to be called. If isCountdown
		/// is set to false, it means that the event will be called on an infinite
		/// number of ticks after the leading tick. The TimedEvent.SetCountdown(),
		/// should be used if you want the event to occur more than once.
		/// </summary>

		public bool isCountdown;

		/// <summary>
		/// If the event is active then call tickHandler each time the number of ticks has passed. Make
		/// often means repeatedly which in some cases is dependent on the value of isCountdown.
		/// </summary>

		public bool isActive;
		
		/// <summary>
		/// Remote handler to call when the number of ticks has expired.
		/// </summary>

		public TickHandler remoteHandler;

		/// <summary>
		/// A parameter that can be passed when the Tick of the TimedEvent class is called.
		/// </summary>

		public object payload;

		/// <summary>
		/// Default constructor creates an event the "does nothing" when the event TimedEvent.Tick is invoked.
		/// </summary>

		public TimedEvent() 
		{
			ticks		= 0;
			// ticks of zero leaves isCountdown false, so the event repeats as long as it is
			// active.
			isCountdown	= false;

			// isActive stays false after construction; call Reset before the event will run.
			SetTickHandler(new TickHandler(DoNothing));
		}
		
		/// <summary>
		/// Create an object that calls the given handler when the timer ticks away.
		/// </summary>
		/// <param name="handler"></param>

		public TimedEvent(TickHandler handler) {SetTickHandler(handler);}

		/// <summary>
		/// Event that ticks away according to the number of ticks and eventually invokes the tick handler.
		/// </summary>
		/// <param name="numTicks"></param>
		/// <param name="handler"></param>

		public TimedEvent(int numTicks, TickHandler handler)
		{
			SetCountdown(numTicks);
			SetTickHandler(handler);
		}

		/// <summary>
		/// Register the tick handler. That is, this is the executed code when an event reaches the end of it's count.
		/// </summary>
		/// <param name="handler"></param>

		public void SetTickHandler(TickHandler handler) {remoteHandler = handler;}

		/// <summary>
		/// Make an event happen only once by specifying its tick count.
		/// </summary>
		/// <param name="numTicks"></param>

		public void SetCountdown(int numTicks) 
		{
			// A countdown of zero or less turns the countdown off, so the event repeats without
			// end.
			isCountdown = numTicks > 0;
			ticks = numTicks; 
			tickCounter = ticks;
		}

		/// <summary>
		/// Execute the tick event handler for this timed event. If the count is down, as determined
		/// by the zero value of the tick counter, one must call TimedEvent.Reset in order for it to
		/// execute again.
		/// </summary>

		public void Tick() 
		{	
			if(!isActive) return;

			// The handler runs before the count is checked, so a countdown of n runs the handler n
			// + 1 times: with 2 it runs at counts 2, 1 and 0, then stops.
			remoteHandler(this, payload);
			
			if(isCountdown)
			{
				if(tickCounter > 0)
					tickCounter--;
				else
					isActive = false;
			}
		}

		/// <summary>
		/// Reset the tick counter and make the event active for further processing.
		/// </summary>

		public void Reset() {tickCounter = ticks; isActive = true;}

		/// <summary>
		/// A function that does nothing which is default action of a TimedEvent.
		/// </summary>
		/// <param name="e"></param>
		/// <param name="o"></param>

		public void DoNothing(TimedEvent e, object o) {}
	}
}
