/*
 * This is the base of a WCF duplex client. It builds a DuplexChannelFactory from a named endpoint
 * configuration, optionally overriding host and port, and opens the channel on demand.
 * CheckAvailability leaves an opened channel alone; otherwise it aborts the old one and opens a
 * new one bound to Callbacks, raising AvailabilityChanged only when reachability flips. The
 * watchdog runs that check every second. Both watchdog and callers lock on the factory, so checks
 * never overlap. Derived classes must set the resolver before the first check, since every new
 * channel wraps Callbacks in its InstanceContext.
 */
using System;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;

namespace WCFBidirectionalConnection
{
    public class AvailabilityEventArgs : EventArgs
    {
        public AvailabilityEventArgs(bool isAvailable) => IsAvailable = isAvailable;
        public bool IsAvailable { get; }
    }

    public abstract class WCFClientConnectionWrapper<TChannel, TCallback, TCallbackEvents>
    {
        /// <summary>
        /// The factory is also the lock object for CheckAvailability.
        /// </summary>
        private readonly DuplexChannelFactory<TChannel> factory;
        private bool available;
        /// <summary>
        /// The timer is null whenever the watchdog is stopped.
        /// </summary>
        private Timer watchdog;
        /// <summary>
        /// CheckAvailability replaces this channel; derived classes make their calls through it.
        /// </summary>
        protected TChannel channel;
        protected TCallbackEvents Callbacks { get; private set; }
        public event EventHandler<AvailabilityEventArgs> AvailabilityChanged;

        protected WCFClientConnectionWrapper(string config, string host, int port)
        {
            factory = new DuplexChannelFactory<TChannel>(typeof(TCallback), config);
            var uri = factory.Endpoint.Address.Uri;
            factory.Endpoint.Address = new EndpointAddress(new UriBuilder(uri) { Host = host ?? uri.Host, Port = port == -1 ? uri.Port : port }.Uri);
        }

        /// <summary>
        /// The constraint makes one object both receive the service's callbacks and raise the
        /// matching events.
        /// </summary>
        protected void SetCallbackEventResolver<TResolver>(TResolver resolver) where TResolver : TCallback, TCallbackEvents => Callbacks = resolver;

        /// <summary>
        /// A channel that is Faulted or Closed gets rebuilt. Only unreachable-endpoint errors mark
        /// the service unavailable; any other exception passes up and leaves the availability flag
        /// unchanged.
        /// </summary>
        protected void CheckAvailability()
        {
            lock (factory)
            {
                var current = channel as ICommunicationObject;
                if (current?.State == CommunicationState.Opened)
                    return;
                try
                {
                    // Abort rather than Close, because closing a faulted channel throws.
                    current?.Abort();
                    channel = factory.CreateChannel(new InstanceContext(Callbacks));
                    ((ICommunicationObject)channel).Open();
                }
                catch (Exception e) when (e is EndpointNotFoundException || e is SocketException)
                {
                    // Mono's CreateChannel throws SocketException when nothing listens.
                    SetAvailable(false);
                    // Callers see one exception type whichever failure occurred, with the original
                    // kept as the inner exception.
                    throw new EndpointNotFoundException($"The service at {factory.Endpoint.Address} can't be reached.", e);
                }
                // This is reached only after Open succeeded.
                SetAvailable(true);
            }
        }

        /// <summary>
        /// Repeated failures every second raise a single false. The field is assigned before
        /// handlers run, and handlers run under the factory lock.
        /// </summary>
        private void SetAvailable(bool value)
        {
            if (available != value)
                AvailabilityChanged?.Invoke(this, new AvailabilityEventArgs(available = value));
        }

        /// <summary>
        /// The timer's first tick is immediate, then one every 1000 ms. Exceptions are swallowed
        /// because one escaping a Timer callback would end the process. A second call keeps the
        /// existing timer.
        /// </summary>
        protected void StartConnectionWatchdog() => watchdog = watchdog ?? new Timer(_ => { try { CheckAvailability(); } catch (Exception) { } }, null, 0, 1000);

        protected void StopConnectionWatchdog()
        {
            // Dispose does not wait for a tick in progress, so one last check may still finish
            // afterwards.
            watchdog?.Dispose();
            watchdog = null;
        }
    }
}

namespace WCFBidirectionalConnection.Interfaces
{
    public interface IClientProxy
    {
        void StartConnectionWatchdog();
        void StopConnectionWatchdog();
    }
}
