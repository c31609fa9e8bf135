/*
 * Keeps a table of port indicator types keyed by hardware type, plus one default type, and hands
 * out an indicator for the hardware type reported by HardwareDescriptor. Registrations have to be
 * made before GetPortIndicator is called, and a hardware type with no entry falls back to the
 * default registration. Each registration creates its indicator lazily by reflection on first
 * request and returns that same instance on every later call.
 */
namespace Exodus.Core.PortIndication
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Exodus.Types;

    public static class PortIndicatorFactory
    {
        /// <summary>
        /// Volatile, so a default registered on one thread is seen by readers on other threads
        /// without taking the lock.
        /// </summary>
        private static volatile PortIndicatorRegistration _DefaultPortIndicatorRegistration;
        private static readonly Dictionary<HardwareType, PortIndicatorRegistration> _PortIndicators;
        private static readonly object _SyncRoot;

        static PortIndicatorFactory()
        {
            _SyncRoot = new object();
            _PortIndicators = new Dictionary<HardwareType, PortIndicatorRegistration>();
        }

        public static void RegisterDefaultPortIndicator<TPortIndicator>() where TPortIndicator : BasePortIndicator
        {
            _DefaultPortIndicatorRegistration = new PortIndicatorRegistration(typeof(TPortIndicator));
        }

        public static void RegisterPortIndicator<TPortIndicator>(HardwareType hardwareType) where TPortIndicator : BasePortIndicator
        {
            lock (_SyncRoot)
            {
                // A second registration for the same hardware type throws instead of replacing the
                // first.
                if (!_PortIndicators.ContainsKey(hardwareType))
                {
                    _PortIndicators.Add(hardwareType, new PortIndicatorRegistration(typeof(TPortIndicator)));
                }
                else
                {
                    throw new ArgumentException(string.Format("A PortIndicator type with the same key of '{0}' was already registered", hardwareType));
                }
            }
        }

        public static BasePortIndicator GetPortIndicator()
        {
            PortIndicatorRegistration portIndicatorRegistration;
            return _PortIndicators.TryGetValue(HardwareDescriptor.HardwareType, out portIndicatorRegistration)
                       ? portIndicatorRegistration.GetInstance()
                       : _DefaultPortIndicatorRegistration.GetInstance();
        }

        /// <summary>
        /// Delegates to GetPortIndicator, so a hardware-specific registration still takes
        /// precedence over the default.
        /// </summary>
        public static BasePortIndicator GetDefaultPortIndicator()
        {           
            return GetPortIndicator();
        }

        private class PortIndicatorRegistration
        {
            private volatile BasePortIndicator _Instance;
            private readonly object _SyncRoot;

            public PortIndicatorRegistration(Type portIndicatorType)
            {
                this._SyncRoot = new object();
                this.PortIndicatorType = portIndicatorType;
            }

            public Type PortIndicatorType { get; private set; }

            public BasePortIndicator GetInstance(params object[] parameters)
            {
                // Double-checked locking: the volatile field is tested before and again inside the
                // lock, so only one thread constructs the instance and later callers skip the lock
                // entirely.
                if (this._Instance == null)
                {
                    lock (this._SyncRoot)
                    {
                        if (this._Instance == null)
                        {
                            // The constructor is chosen by the runtime types of the arguments.
                            // With no arguments the params array is empty, not null, so this
                            // selects the parameterless constructor.
                            var constructorInfo =
                                this.PortIndicatorType.GetConstructor(
                                    parameters == null ? null : parameters.Select(p => p.GetType()).ToArray());
                            if (constructorInfo != null)
                            {
                                this._Instance = constructorInfo.Invoke(parameters) as BasePortIndicator;
                            }
                            else if (parameters != null)
                            {
                                // Arguments were given but matched no constructor, for example a
                                // string and an int with no (string, int) constructor. The
                                // parameterless constructor is used and the arguments are dropped.
                                // Once an instance exists, arguments on later calls are ignored.
                                constructorInfo = this.PortIndicatorType.GetConstructor(Type.EmptyTypes);
                                this._Instance = constructorInfo.Invoke(null) as BasePortIndicator;
                            }
                        }
                    }
                }

                return this._Instance;
            }
        }
    }
}
