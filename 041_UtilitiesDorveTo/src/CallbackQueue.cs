/*
 * A bounded priority queue served by its own worker thread. Each message is handed to the
 * IMessageProcessor on that thread, priority 0 first and FIFO within a priority; when handling a
 * message takes longer than the timeout, OnMessageProcessingTO is called for it (from a timer
 * thread) while the handling goes on. Enqueue waits while the queue is full. The queue reports
 * NotStarted, WaitingForMessage, ProcessingMessage, ProcessingTimout and Stoped through
 * OnStateChange; a handler added later is told the current state at once.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using log4net;

namespace Utilities.DorveTo
{
    public class CallbackQueue<T>
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CallbackQueue<T>));

        private readonly Queue<T>[] _queues;
        private readonly int _maxSize;
        private readonly int _timeoutMs;
        private readonly IMessageProcessor<T> _processor;
        private readonly ThreadPriority _threadPriority;
        private readonly string _name;
        private readonly bool _dropWhenFull;
        private readonly string _threadName;
        private readonly bool _staThread;
        private readonly object _sync = new object();
        private readonly object _notifySync = new object();
        private StateChangeHandler _onStateChange;
        private Thread _thread;
        private bool _running;
        private int _size;
        private QueueState _state = QueueState.NotStarted;

        public CallbackQueue(int size, int timeoutMs, IMessageProcessor<T> processor, ThreadPriority threadPriority,
            string name, bool dropWhenFull, string threadName)
            : this(1, size, timeoutMs, processor, threadPriority, name, dropWhenFull, threadName, false)
        {
        }

        public CallbackQueue(int priorities, int size, int timeoutMs, IMessageProcessor<T> processor, ThreadPriority threadPriority,
            string name, bool dropWhenFull, string threadName)
            : this(priorities, size, timeoutMs, processor, threadPriority, name, dropWhenFull, threadName, false)
        {
        }

        public CallbackQueue(int priorities, int size, int timeoutMs, IMessageProcessor<T> processor, ThreadPriority threadPriority,
            string name, bool dropWhenFull, string threadName, bool staThread)
        {
            if (priorities < 1) throw new ArgumentException("priorities must be at least 1", "priorities");
            if (size < 1) throw new ArgumentException("size must be at least 1", "size");
            if (processor == null) throw new ArgumentNullException("processor");
            _queues = new Queue<T>[priorities];
            for (int i = 0; i < priorities; i++)
                _queues[i] = new Queue<T>();
            _maxSize = size;
            _timeoutMs = timeoutMs;
            _processor = processor;
            _threadPriority = threadPriority;
            _name = name;
            _dropWhenFull = dropWhenFull;
            _threadName = threadName;
            _staThread = staThread;
        }

        public event StateChangeHandler OnStateChange
        {
            add
            {
                QueueState current;
                lock (_sync)
                {
                    _onStateChange += value;
                    current = _state;
                }
                value(current);
            }
            remove { lock (_sync) _onStateChange -= value; }
        }

        public int Size
        {
            get { lock (_sync) return _size; }
        }

        public QueueState State
        {
            get { lock (_sync) return _state; }
        }

        public void Start()
        {
            lock (_sync)
            {
                if (_running)
                    return;
                _running = true;
                _thread = new Thread(Work) { IsBackground = true, Priority = _threadPriority, Name = _threadName ?? _name };
                if (_staThread)
                    _thread.SetApartmentState(ApartmentState.STA);
            }
            SetState(QueueState.WaitingForMessage);
            _thread.Start();
        }

        public void Stop()
        {
            Thread thread;
            lock (_sync)
            {
                if (!_running)
                    return;
                _running = false;
                thread = _thread;
                Monitor.PulseAll(_sync);
            }
            if (thread != Thread.CurrentThread)
                thread.Join();
            SetState(QueueState.Stoped);
        }

        public void Enqueue(T message)
        {
            Enqueue(message, _queues.Length - 1);
        }

        public void Enqueue(T message, int priority)
        {
            if (priority < 0 || priority >= _queues.Length)
                throw new ArgumentOutOfRangeException("priority");
            lock (_sync)
            {
                while (_size >= _maxSize)
                {
                    if (_dropWhenFull || !_running)
                    {
                        log.WarnFormat("Queue [{0}] is full, message dropped", _name);
                        return;
                    }
                    Monitor.Wait(_sync);
                }
                _queues[priority].Enqueue(message);
                _size++;
                Monitor.PulseAll(_sync);
            }
            // Told at once, so a handler that waits for an idle, empty queue sees the pending message.
            Announce();
        }

        private void Work()
        {
            while (true)
            {
                T message;
                lock (_sync)
                {
                    while (_running && _size == 0)
                        Monitor.Wait(_sync);
                    if (!_running)
                        return;
                    message = Dequeue();
                    _state = QueueState.ProcessingMessage;
                    Monitor.PulseAll(_sync);
                }
                Announce();
                Process(message);
                bool idle;
                lock (_sync)
                {
                    idle = _running && _size == 0;
                    if (idle)
                        _state = QueueState.WaitingForMessage;
                }
                if (idle)
                    Announce();
            }
        }

        private T Dequeue()
        {
            foreach (var queue in _queues)
            {
                if (queue.Count > 0)
                {
                    _size--;
                    return queue.Dequeue();
                }
            }
            throw new InvalidOperationException("Queue is empty");
        }

        private void Process(T message)
        {
            int done = 0;
            using (new Timer(_ =>
                {
                    if (Interlocked.CompareExchange(ref done, 1, 0) != 0)
                        return;
                    SetState(QueueState.ProcessingTimout);
                    try { _processor.OnMessageProcessingTO(message); }
                    catch (Exception e) { log.Error("OnMessageProcessingTO failed in queue [" + _name + "]", e); }
                }, null, _timeoutMs > 0 ? _timeoutMs : Timeout.Infinite, Timeout.Infinite))
            {
                try { _processor.OnMessageArrive(message); }
                catch (Exception e) { log.Error("OnMessageArrive failed in queue [" + _name + "]", e); }
                Interlocked.Exchange(ref done, 1);
            }
        }

        private void SetState(QueueState state)
        {
            lock (_sync)
                _state = state;
            Announce();
        }

        // Tells the handlers the state as it is now; one at a time, so the last call always
        // reflects the latest state and size.
        private void Announce()
        {
            lock (_notifySync)
            {
                StateChangeHandler handler;
                QueueState state;
                lock (_sync)
                {
                    state = _state;
                    handler = _onStateChange;
                }
                if (handler != null)
                    handler(state);
            }
        }
    }
}
