namespace Zalvetor.Exodus.Infrastructure.Events
{
    /// <summary>
    /// The thread on which a subscriber of a <see cref="CompositeEvent{TPayload}"/> is called.
    /// </summary>
    public enum ThreadOption
    {
        /// <summary>On the thread that publishes the event.</summary>
        PublisherThread,

        /// <summary>On a thread-pool thread.</summary>
        BackgroundThread,

        /// <summary>Posted to the UI thread that subscribed (or on which the aggregator was made).</summary>
        UIThread,

        UiThread = UIThread,

        /// <summary>Posted to the Windows Forms thread that subscribed.</summary>
        Forms
    }
}
