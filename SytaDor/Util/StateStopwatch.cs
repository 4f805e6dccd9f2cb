/*
 * Holds a value of type T with a stopwatch that restarts on every assignment, so Milliseconds
 * tells how long the current value has been held. Assigning a different value raises StateChanged
 * with the old and new values.
 */
using System;
using System.Diagnostics;

namespace SytaDor.Util {
    public class StateStopwatch<T> {
        Stopwatch timer = new Stopwatch();

        /// <summary>
        /// The timer is not started here, so Milliseconds reads 0 until Value is first set.
        /// </summary>
        public StateStopwatch() {

        }
        public StateStopwatch(T val)
        {
            value = val;
            timer.Restart();
        }

        private T value;
        public T Value{
            get {
                return value;
            }
            set {
                T oldValue = this.value;
                // Equality is decided before storing, and null to non-null counts as a change;
                // assigning an equal value still restarts the timer but raises no event, and the
                // event fires only after the new value and timer are in place.
                bool notify = (StateChanged != null && (oldValue == null ? value != null : !oldValue.Equals(value)));
                
                this.value = value;
                timer.Restart();

                if (notify) {
                    StateChanged(oldValue, this.value);
                }
            }
        }

        public long Milliseconds {
            get {
                return timer.ElapsedMilliseconds;
            }
        }

        public static implicit operator T(StateStopwatch<T> s){
            return s.Value;
        }
        
        public delegate void StateChangedDelegate(T oldState, T newState);
        public event StateChangedDelegate StateChanged;
        

        public static bool operator ==(StateStopwatch<T> a, T b){
            return a.Value.Equals(b);
        }

        public static bool operator !=(StateStopwatch<T> a, T b){
            return !a.Value.Equals(b);
        }

        public override bool Equals(object obj){
            return base.Equals(obj);
        }

        public override int GetHashCode(){
            return base.GetHashCode();
        }
    }
}
