using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common.Logging;

namespace CyvaVio.Desktop.SDK.DataAccess
{
    /// <summary>
    ///     Named parameters passed to a factory during resolution.
    /// </summary>
    internal sealed class NamedParameterOverloads : Dictionary<string, object>
    {
        /// <summary>
        ///     An empty set of parameters.
        /// </summary>
        public static NamedParameterOverloads Default
        {
            get { return new NamedParameterOverloads(); }
        }
    }

    /// <summary>
    ///     A small IoC container after TinyIoC: factory and type registrations, named or not, singletons or
    ///     multi-instance, and constructor injection through the public constructor with the most resolvable parameters.
    /// </summary>
    internal sealed class TinyIoCContainer : IIocContainer
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        private readonly ConcurrentDictionary<Tuple<Type, string>, Registration> registrations = new ConcurrentDictionary<Tuple<Type, string>, Registration>();

        #endregion

        #region Properties

        /// <summary>
        ///     Gets the lazily created application-wide container.
        /// </summary>
        public static TinyIoCContainer Current { get; } = new TinyIoCContainer();

        #endregion

        #region Public Methods

        /// <inheritdoc />
        public T Resolve<T>() where T : class
        {
            return (T)Resolve(typeof(T), string.Empty);
        }

        /// <inheritdoc />
        public T Resolve<T>(string name) where T : class
        {
            return (T)Resolve(typeof(T), name ?? string.Empty);
        }

        /// <inheritdoc />
        public RegisterOptions Register<T>(Func<IIocContainer, NamedParameterOverloads, T> factory) where T : class
        {
            return Register(factory, string.Empty);
        }

        /// <inheritdoc />
        public RegisterOptions Register<T>(Func<IIocContainer, NamedParameterOverloads, T> factory, string name) where T : class
        {
            Udap.Ipc.Managed.Common.Ensure.ArgumentNotNull(factory, "factory");
            return AddRegistration(typeof(T), name, new Registration(() => factory(this, NamedParameterOverloads.Default), false));
        }

        /// <inheritdoc />
        public RegisterOptions Register<T1, T2>() where T1 : class where T2 : class, T1
        {
            return Register<T1, T2>(string.Empty);
        }

        /// <summary>
        ///     Registers <typeparamref name="T2"/>, built by constructor injection, under <typeparamref name="T1"/> and
        ///     <paramref name="name"/>; a singleton unless <see cref="RegisterOptions.AsMultiInstance"/> is called.
        /// </summary>
        public RegisterOptions Register<T1, T2>(string name) where T1 : class where T2 : class, T1
        {
            return AddRegistration(typeof(T1), name, new Registration(() => Construct(typeof(T2)), true));
        }

        /// <summary>
        ///     Disposes the singletons the container created and forgets every registration; the container stays usable.
        /// </summary>
        public void Dispose()
        {
            foreach (var registration in registrations.Values)
            {
                registration.Dispose();
            }

            registrations.Clear();
        }

        #endregion

        #region Private Methods

        private RegisterOptions AddRegistration(Type type, string name, Registration registration)
        {
            registrations[Tuple.Create(type, name ?? string.Empty)] = registration;
            return new RegisterOptions(registration);
        }

        private Registration Find(Type type, string name)
        {
            Registration registration;
            if (registrations.TryGetValue(Tuple.Create(type, name), out registration))
                return registration;

            // NamedResolutionFailureActions.AttemptUnnamedResolution
            if (name.Length > 0 && registrations.TryGetValue(Tuple.Create(type, string.Empty), out registration))
                return registration;

            return null;
        }

        private object Resolve(Type type, string name)
        {
            var registration = Find(type, name);
            if (registration != null)
                return registration.GetInstance();

            // The container resolves itself.
            if (type == typeof(TinyIoCContainer) || type == typeof(IIocContainer))
                return this;

            throw new InvalidOperationException(string.Format("Unable to resolve type: {0}{1}.", type.FullName, name.Length > 0 ? " (" + name + ")" : string.Empty));
        }

        private bool CanResolve(Type type)
        {
            return type == typeof(TinyIoCContainer) || type == typeof(IIocContainer) || Find(type, string.Empty) != null;
        }

        private object Construct(Type type)
        {
            var constructor = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance)
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => !IsUnresolvable(p.ParameterType) && CanResolve(p.ParameterType)));

            if (constructor == null)
                throw new InvalidOperationException(string.Format("Unable to resolve type: {0}; no constructor has resolvable parameters.", type.FullName));

            Logger.Trace(m => m("Constructing {0}", type.FullName));
            var arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType, string.Empty)).ToArray();
            return constructor.Invoke(arguments);
        }

        private static bool IsUnresolvable(Type type)
        {
            return type == typeof(string) || type.IsArray || type.IsPrimitive() || type.IsValueType();
        }

        #endregion

        #region Nested Types

        /// <summary>
        ///     Options of a registration: its lifetime.
        /// </summary>
        public sealed class RegisterOptions
        {
            private readonly Registration registration;

            internal RegisterOptions(Registration registration)
            {
                this.registration = registration;
            }

            /// <summary>
            ///     One instance, created on the first resolution and disposed with the container.
            /// </summary>
            public RegisterOptions AsSingleton()
            {
                registration.IsSingleton = true;
                return this;
            }

            /// <summary>
            ///     A new instance on every resolution.
            /// </summary>
            public RegisterOptions AsMultiInstance()
            {
                registration.IsSingleton = false;
                return this;
            }
        }

        /// <summary>
        ///     One registration: how its instance is built and whether it is kept.
        /// </summary>
        internal sealed class Registration : IDisposable
        {
            private readonly object syncRoot = new object();
            private readonly Func<object> create;
            private object instance;

            /// <summary>
            ///     Initializes a new instance of the <see cref="Registration" /> class.
            /// </summary>
            /// <param name="create">Builds an instance.</param>
            /// <param name="isSingleton">Whether one instance is kept and given on every resolution.</param>
            public Registration(Func<object> create, bool isSingleton)
            {
                this.create = create;
                IsSingleton = isSingleton;
            }

            /// <summary>
            ///     Gets or sets whether one instance is kept and given on every resolution.
            /// </summary>
            public bool IsSingleton { get; set; }

            /// <summary>
            ///     Gets the kept instance (built on first use) of a singleton, otherwise a new one.
            /// </summary>
            public object GetInstance()
            {
                if (!IsSingleton)
                    return create();

                lock (syncRoot)
                {
                    return instance ?? (instance = create());
                }
            }

            /// <summary>
            ///     Disposes the kept instance, if any; the next resolution builds a new one.
            /// </summary>
            public void Dispose()
            {
                object created;
                lock (syncRoot)
                {
                    created = instance;
                    instance = null;
                }

                (created as IDisposable)?.Dispose();
            }
        }

        #endregion
    }
}
