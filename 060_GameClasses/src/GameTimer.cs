using System;
using System.Collections;
using System.Windows.Forms;

namespace GameClasses
{
    /// <summary>
    /// This class provides a control for the number of frames per second the animated image
    /// game is running at. Additional methods are provided to run timed events at arbitrary
    /// tick intervals and events may be removed and added at run time.
    /// </summary>
    public class GameTimer
    {
        /// <summary>
        /// Underlying Windows Forms timer
        /// </summary>

        private System.Windows.Forms.Timer gameTimer;

        /// <summary>
        /// Base interval for gameTimer
        /// </summary>

        private int baseInterval;

        /// <summary>
        /// Collection of events that are run at arbitary tick counts
        /// </summary>

        private Hashtable events;
        
        /// <summary>
        /// A node structure that contains the timed event plus extra details on the
        /// count and number of ticks to wait before executing.
        /// </summary>

        private class TimedEventNode
        {
            /// <summary>
            /// Number of ticks to wait before invoking the timed event
            /// </summary>

            public int timeStep;

            /// <summary>
            /// Accumlating count of ticks since timed event execution.
            /// </summary>

            public int stepCount;

            /// <summary>
            /// TimedEvent
            /// </summary>

            public TimedEvent data;
        }

        /// <summary>
        /// Constructor requires the interval (speed) at which the Tick event of the Timer class is issued.
        /// </summary>
        /// <param name="interval"></param>
        
        public GameTimer(int interval)
        {
            // Events are kept in a Hashtable, so the order in which they run on a tick is not
            // defined.
            events = new Hashtable();
            gameTimer = new Timer();
            gameTimer.Interval = interval;
            // A Windows Forms timer raises Tick on the UI thread, so handlers may touch controls
            // but a long handler delays painting and input.
            gameTimer.Tick += new System.EventHandler(this.Tick);
            baseInterval = interval;
        }
        
        /// <summary>
        /// Start the timer
        /// </summary>

        public void Start() {gameTimer.Start();}
        
        /// <summary>
        /// Stop the timer
        /// </summary>

        public void Stop() {gameTimer.Stop();}

        public void addEvent(TimedEvent timedEvent, int stepFactor, string key)
        {
            TimedEventNode node = new TimedEventNode();
            node.data = timedEvent;
            node.timeStep = stepFactor;
            node.stepCount = 0;
            // Hashtable.Add throws if the key is already registered; remove the old event first to
            // replace it.
            events.Add(key, node);
        }

        /// <summary>
        /// An unknown key makes the lookup return null, and the cast and field access then throw.
        /// </summary>
        public TimedEvent getEvent(string key) { return ((TimedEventNode)events[key]).data;}

        public void removeEvent(string key) {events.Remove(key);}

        public void ChangeStep(string key, int stepFactor)
        {
             ((TimedEventNode)events[key]).timeStep = stepFactor;
        }

        /// <summary>
        /// Call Tick for every timed event that is active. It was necessary to factor out how
        /// these events were ticking away independently, made it difficult to pause the game&mdash;this
        /// and you can change the state and ticking rate of the game while it's running.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        public void Tick(object sender, EventArgs e)
        {
            IDictionaryEnumerator enumerator = events.GetEnumerator();

            while(enumerator.MoveNext())
            {
                TimedEventNode node = (TimedEventNode)enumerator.Value;

                // A node fires once every timeStep + 1 ticks: with timeStep 2 the counts go 0, 1,
                // 2, then it runs and resets. A timeStep of zero or less fires on every tick.
                if(node.stepCount >= node.timeStep)
                {
                    node.stepCount = 0;
                    // Adding or removing events from inside a handler changes the Hashtable while
                    // it is being enumerated, and the next MoveNext throws.
                    node.data.Tick();
                }
                else
                {
                    node.stepCount++;
                }
            }
        }
    }
}
