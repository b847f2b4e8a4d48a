/*
 * Event data carrying one arbitrary object, State, set directly or through the constructor.
 */
using System;

namespace AndroidBingo.Controls
{
    class StateEventArgs : EventArgs
    {
        public object State { get; set; }

        public StateEventArgs() { }

        public StateEventArgs(object state)
        {
            this.State = state;
        }
    }
}
