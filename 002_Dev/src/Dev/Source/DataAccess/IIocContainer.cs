using System;

namespace CyvaVio.Desktop.SDK.DataAccess
{
    /// <summary>
    ///     A lightweight IoC service.
    /// </summary>
    internal interface IIocContainer : IDisposable
    {
        #region Methods

        /// <summary>
        ///     Resolves an object as an instance to the REGISTERED type T.
        /// </summary>
        /// <typeparam name="T">An instance of the registered type T.</typeparam>
        T Resolve<T>()
            where T : class;

        /// <summary>
        ///     Resolves an object as an instance to the REGISTERED type T.
        /// </summary>
        /// <typeparam name="T">An instance of the registered type T.</typeparam>
        /// <param name="name">Name used when registering the instance.</param>
        T Resolve<T>(string name)
            where T : class;

        /// <summary>
        ///     Registers the type T in the container using the supplied factory. This will allow the object to be created
        ///     at later point when it is actually needed.
        /// </summary>
        /// <typeparam name="T">The type to register.</typeparam>
        /// <param name="factory">Callback taking container and named paramaters used during resolution.</param>
        TinyIoCContainer.RegisterOptions Register<T>(Func<IIocContainer, NamedParameterOverloads, T> factory)
            where T : class;

        /// <summary>
        ///     Registers the type T1 in the container against type T2 to a concrete factory method. This will allow the object to be created
        ///     at later point when it is actually needed.
        /// </summary>
        /// <typeparam name="T1">The type to resolve against.</typeparam>
        /// <typeparam name="T2">The implementation type to register.</typeparam>
        TinyIoCContainer.RegisterOptions Register<T1, T2>()
            where T1 : class
            where T2 : class, T1;

        /// <summary>
        ///     Registers the type T in the container using the supplied factory. This will allow the object to be created
        ///     at later point when it is actually needed.
        /// </summary>
        /// <typeparam name="T">The type to register.</typeparam>
        /// <param name="factory">Callback taking container and named paramaters used during resolution.</param>
        /// <param name="name">The name of the registration.</param>
        TinyIoCContainer.RegisterOptions Register<T>(Func<IIocContainer, NamedParameterOverloads, T> factory, string name)
            where T : class;

        #endregion
    }

    /// <summary>
    ///     Used to invoke the behavior to handle redundant registrations.
    /// </summary>
    internal enum DuplicateImplementationActions
    {
        RegisterSingle,
        RegisterMultiple,
        Fail,
    }

    /// <summary>
    ///     Used to invoke behavior for named resolution failures.
    /// </summary>
    internal enum NamedResolutionFailureActions
    {
        AttemptUnnamedResolution,
        Fail,
    }

    /// <summary>
    ///     Used to invoke the behavior when resolving unregistered types.
    /// </summary>
    internal enum UnregisteredResolutionActions
    {
        AttemptResolve,
        Fail,
        GenericsOnly
    }
}
