// Stand-in for Android.OS (Bundle, Looper, Handler), written for this project: one looper runs the phone's main thread.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    /// <summary>
    /// Android's Bundle stores keyed values; this one is empty and holds nothing.
    /// </summary>
    public class Bundle
    {
    }

    public sealed class Looper
    {
        class Message
        {
            public long Due;
            public long Sequence;
            public Action Action;
            public object Token;
        }

        readonly List<Message> _Queue = new List<Message>();
        long _Sequence;
        bool _Quit;
        bool _Busy;
        internal Thread Thread;
        internal Action<Exception> Crashed;

        public static Looper MainLooper { get; internal set; }

        public bool IsCurrentThread
        {
            get { return Thread.CurrentThread == Thread; }
        }

        static long Now
        {
            get { return Environment.TickCount64; }
        }

        internal void Post(Action action, long delayMillis, object token)
        {
            lock (_Queue)
            {
                _Queue.Add(new Message { Due = Now + delayMillis, Sequence = _Sequence++, Action = action, Token = token ?? action });
                Monitor.PulseAll(_Queue);
            }
        }

        internal void RemoveCallbacks(object token)
        {
            lock (_Queue) _Queue.RemoveAll(m => Equals(m.Token, token));
        }

        /// <summary>Runs the queued messages in due order, on the calling thread, until Quit.</summary>
        internal void Loop()
        {
            Thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new LooperContext(this));
            while (true)
            {
                Message next = null;
                lock (_Queue)
                {
                    while (next == null)
                    {
                        _Busy = false;
                        if (_Quit) return;
                        foreach (var m in _Queue)
                            if (next == null || m.Due < next.Due || (m.Due == next.Due && m.Sequence < next.Sequence))
                                next = m;
                        if (next != null && next.Due > Now)
                        {
                            Monitor.PulseAll(_Queue);
                            Monitor.Wait(_Queue, (int)Math.Max(1, next.Due - Now));
                            next = null;
                        }
                        else if (next == null)
                        {
                            Monitor.PulseAll(_Queue);
                            Monitor.Wait(_Queue);
                        }
                    }
                    _Queue.Remove(next);
                    _Busy = true;
                }
                try
                {
                    next.Action();
                }
                catch (Exception e)
                {
                    // On Android an uncaught exception on the main thread ends the app; here it
                    // only goes to Crashed, and the loop goes on with the next message.
                    Crashed?.Invoke(e);
                }
            }
        }

        /// <summary>Waits until nothing is due now and nothing is running.</summary>
        internal void WaitIdle()
        {
            lock (_Queue)
                while (!_Quit && (_Busy || _Queue.Exists(m => m.Due <= Now)))
                    Monitor.Wait(_Queue, 50);
        }

        internal void Quit()
        {
            lock (_Queue)
            {
                _Quit = true;
                Monitor.PulseAll(_Queue);
            }
        }
    }

    /// <summary>Awaits that begin on the main thread resume on it, as on Android.</summary>
    class LooperContext : SynchronizationContext
    {
        readonly Looper _Looper;

        public LooperContext(Looper looper)
        {
            _Looper = looper;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            _Looper.Post(() => d(state), 0, null);
        }
    }

    public class Handler
    {
        readonly Looper _Looper;

        public Handler(Looper looper)
        {
            _Looper = looper;
        }

        /// <summary>
        /// Each Post and PostDelayed here returns true and queues the action even after the looper
        /// has quit, while Android's Handler returns false when it cannot queue the message,
        /// usually because its looper is exiting.
        /// </summary>
        public bool Post(Java.Lang.Runnable r)
        {
            _Looper.Post(r.Run, 0, r);
            return true;
        }

        public bool Post(Action action)
        {
            _Looper.Post(action, 0, action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            _Looper.Post(action, delayMillis, action);
            return true;
        }

        public void RemoveCallbacks(Action action)
        {
            _Looper.RemoveCallbacks(action);
        }
    }
}
