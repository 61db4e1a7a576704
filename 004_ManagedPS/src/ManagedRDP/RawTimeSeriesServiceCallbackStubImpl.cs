/*
 * Receives serialized callback calls for the IRawTimeSeriesServiceCallback interface and replays
 * them on a local implementation object. The constructor registers one handler per callback name
 * with the base class. Each handler decodes its byte array into a request DTO, converts records
 * and enum values into API types, and calls the matching method on the wrapped implementation,
 * logging and swallowing any failure. A static map shared by all instances ties each
 * implementation to one stub id, so GetStubIdForImplementation reuses an existing stub and raises
 * its usage count instead of building another. Dispose removes that map entry and disposes the
 * implementation only when this stub owns it.
 */
namespace CyvaVio.Eikon.Ipc.Stubs
{
    #region usings

    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using Common.Logging;
    using ProtoBuf;

    using CyvaVio.Eikon.Ipc.Infra;
    using CyvaVio.Eikon.Ipc.ManagedDTO;
    using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;

    #endregion usings

    public class RawTimeSeriesServiceCallbackStubImpl : StubBase
    {
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Shared by every instance and every thread. It is keyed by the implementation object
        /// under that object's own Equals and GetHashCode, so one implementation maps to at most
        /// one stub id. Entries are added in GetStubIdForImplementation and removed in Dispose.
        /// </summary>
        internal static readonly ConcurrentDictionary<IRawTimeSeriesServiceCallback, string> ImplementationToStubIdMap = new ConcurrentDictionary<IRawTimeSeriesServiceCallback, string>();
        
        /// <summary>
        /// Target of every handler below. It is not readonly because Dispose sets it to null after
        /// removing its map entry.
        /// </summary>
        private IRawTimeSeriesServiceCallback implementation;
        /// <summary>
        /// When true, Dispose also disposes the implementation if it implements IDisposable. The
        /// shorter constructor, and through it GetStubIdForImplementation, passes false, which
        /// leaves the implementation's lifetime to the caller.
        /// </summary>
        private readonly bool isImplementationOwner;
        
        /// <summary>
        /// Stores the implementation and its ownership flag before registering handlers, so every
        /// handler finds the field set when it first runs.
        /// </summary>
        public RawTimeSeriesServiceCallbackStubImpl(IEikonBus bus, IRemotingServices remoteCoreProxy, Infra.Stubs.IRemotingServices stubServices, string stubId, IRawTimeSeriesServiceCallback implementation, bool isImplementationOwner)
            : base(bus, remoteCoreProxy, stubServices, stubId, "IRawTimeSeriesServiceCallback", false)
        {
            this.implementation = implementation;
            this.isImplementationOwner = isImplementationOwner;

            // Each AddMethod pairs a callback name with the handler that decodes that call's
            // request type, and all fifteen use the same shared memory option. A callback name
            // with no entry here has no handler in this stub.
            AddMethod("OnDataReceived", ProxyStubOptions.SupportsSharedMemory, OnOnDataReceivedRequestReceived);
            AddMethod("OnViewListReceived", ProxyStubOptions.SupportsSharedMemory, OnOnViewListReceivedRequestReceived);
            AddMethod("OnAssetTradingSessionReceived", ProxyStubOptions.SupportsSharedMemory, OnOnAssetTradingSessionReceivedRequestReceived);
            AddMethod("OnAssetHolidayReceived", ProxyStubOptions.SupportsSharedMemory, OnOnAssetHolidayReceivedRequestReceived);
            AddMethod("OnAssetQualifierReceived", ProxyStubOptions.SupportsSharedMemory, OnOnAssetQualifierReceivedRequestReceived);
            AddMethod("OnAssetEconDataReceived", ProxyStubOptions.SupportsSharedMemory, OnOnAssetEconDataReceivedRequestReceived);
            AddMethod("OnAssetConversionReceived", ProxyStubOptions.SupportsSharedMemory, OnOnAssetConversionReceivedRequestReceived);
            AddMethod("OnAssetDataReceived", ProxyStubOptions.SupportsSharedMemory, OnOnAssetDataReceivedRequestReceived);
            AddMethod("OnAssetCurrencyReceived", ProxyStubOptions.SupportsSharedMemory, OnOnAssetCurrencyReceivedRequestReceived);
            AddMethod("OnAssetUnitReceived", ProxyStubOptions.SupportsSharedMemory, OnOnAssetUnitReceivedRequestReceived);
            AddMethod("OnAssetTimezoneReceived", ProxyStubOptions.SupportsSharedMemory, OnOnAssetTimezoneReceivedRequestReceived);
            AddMethod("OnAssetExchangeReceived", ProxyStubOptions.SupportsSharedMemory, OnOnAssetExchangeReceivedRequestReceived);
            AddMethod("OnFeedsReceived", ProxyStubOptions.SupportsSharedMemory, OnOnFeedsReceivedRequestReceived);
            AddMethod("OnError", ProxyStubOptions.SupportsSharedMemory, OnOnErrorRequestReceived);
            AddMethod("OnStatusChanged", ProxyStubOptions.SupportsSharedMemory, OnOnStatusChangedRequestReceived);
        }

        /// <summary>
        /// Non-owning form: it passes false for isImplementationOwner, so Dispose leaves the
        /// implementation undisposed.
        /// </summary>
        public RawTimeSeriesServiceCallbackStubImpl(IEikonBus bus, IRemotingServices remoteCoreProxy, Infra.Stubs.IRemotingServices stubServices, string stubId, IRawTimeSeriesServiceCallback implementation)
            : this(bus, remoteCoreProxy, stubServices, stubId, implementation, false)
        {
        }

        /// <summary>
        /// Receives the raw bytes of one OnDataReceived call. ThrowIfDisposed sits outside the try,
        /// so whatever it raises reaches the caller of this handler. Failures in decoding or in the
        /// implementation are caught below and only logged. The other handlers follow the same
        /// shape.
        /// </summary>
        private void OnOnDataReceivedRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                // The request type fixes the fields read below: requestId, records and
                // receptionType.
                var requestInstance = GetDtoFromBytes<IRawTimeSeriesServiceCallback_OnDataReceived_Request>(request);

                        var responseDto = new BaseDTO
                        {
                            CallId = requestInstance.CallId
                        };
                            // A null records list becomes a zero-length array, and null elements
                            // stay null. For example, [a, null] arrives as [a converted, null],
                            // and a missing list arrives as an empty array. The reception type is
                            // converted by its numeric value, not its name. A C# enum cast does
                            // not check that the value is defined, so an unknown number passes
                            // through unchanged.
                            implementation.OnDataReceived(
                                                      requestInstance.requestId, ((requestInstance.records) ?? Enumerable.Empty<TSDataRecordDTO>()).Select(dto => dto == null ? null : dto.ConvertToAPIObject()).ToArray(), (TSDataReceptionType)(int)requestInstance.receptionType 
                            );
                    }
            catch (Exception ex)
            {
                // Swallowing the exception keeps one bad message or a throwing implementation from
                // propagating out of the handler. The exception object is passed to the log with
                // the message.
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnDataReceived request."), ex);
            }
        }

        private void OnOnViewListReceivedRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                var requestInstance = GetDtoFromBytes<IRawTimeSeriesServiceCallback_OnViewListReceived_Request>(request);

                        var responseDto = new BaseDTO
                        {
                            CallId = requestInstance.CallId
                        };
                            // OnViewListReceived takes no reception type, so only the id and the
                            // converted records are passed. A null list and null elements are
                            // handled as in OnDataReceived.
                            implementation.OnViewListReceived(
                                                      requestInstance.requestId, ((requestInstance.records) ?? Enumerable.Empty<TSViewListRecordDTO>()).Select(dto => dto == null ? null : dto.ConvertToAPIObject()).ToArray() 
                            );
                    }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnViewListReceived request."), ex);
            }
        }

        private void OnOnAssetTradingSessionReceivedRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                var requestInstance = GetDtoFromBytes<IRawTimeSeriesServiceCallback_OnAssetTradingSessionReceived_Request>(request);

                        var responseDto = new BaseDTO
                        {
                            CallId = requestInstance.CallId
                        };
                            // Trading session records follow the same rule: a null list becomes
                            // empty, null elements stay null, and receptionType is cast by number.
                            implementation.OnAssetTradingSessionReceived(
                                                      requestInstance.requestId, ((requestInstance.records) ?? Enumerable.Empty<TSAssetTradingSessionRecordDTO>()).Select(dto => dto == null ? null : dto.ConvertToAPIObject()).ToArray(), (TSDataReceptionType)(int)requestInstance.receptionType 
                            );
                    }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnAssetTradingSessionReceived request."), ex);
            }
        }

        private void OnOnAssetHolidayReceivedRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                var requestInstance = GetDtoFromBytes<IRawTimeSeriesServiceCallback_OnAssetHolidayReceived_Request>(request);

                        var responseDto = new BaseDTO
                        {
                            CallId = requestInstance.CallId
                        };
                            // Holiday records use the same null-to-empty conversion and numeric
                            // reception type cast as OnDataReceived.
                            implementation.OnAssetHolidayReceived(
                                                      requestInstance.requestId, ((requestInstance.records) ?? Enumerable.Empty<TSAssetHolidayRecordDTO>()).Select(dto => dto == null ? null : dto.ConvertToAPIObject()).ToArray(), (TSDataReceptionType)(int)requestInstance.receptionType 
                            );
                    }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnAssetHolidayReceived request."), ex);
            }
        }

        private void OnOnAssetQualifierReceivedRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                var requestInstance = GetDtoFromBytes<IRawTimeSeriesServiceCallback_OnAssetQualifierReceived_Request>(request);

                        var responseDto = new BaseDTO
                        {
                            CallId = requestInstance.CallId
                        };
                            // Qualifier records are converted element by element, keeping null
                            // entries and replacing a null list with an empty array.
                            implementation.OnAssetQualifierReceived(
                                                      requestInstance.requestId, ((requestInstance.records) ?? Enumerable.Empty<TSAssetQualifierRecordDTO>()).Select(dto => dto == null ? null : dto.ConvertToAPIObject()).ToArray(), (TSDataReceptionType)(int)requestInstance.receptionType 
                            );
                    }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnAssetQualifierReceived request."), ex);
            }
        }

        private void OnOnAssetEconDataReceivedRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                var requestInstance = GetDtoFromBytes<IRawTimeSeriesServiceCallback_OnAssetEconDataReceived_Request>(request);

                        var responseDto = new BaseDTO
                        {
                            CallId = requestInstance.CallId
                        };
                            // Economic data records are converted the same way; the resulting
                            // array always has the same length as the received list, or zero if
                            // none was sent.
                            implementation.OnAssetEconDataReceived(
                                                      requestInstance.requestId, ((requestInstance.records) ?? Enumerable.Empty<TSAssetEconDataRecordDTO>()).Select(dto => dto == null ? null : dto.ConvertToAPIObject()).ToArray(), (TSDataReceptionType)(int)requestInstance.receptionType 
                            );
                    }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnAssetEconDataReceived request."), ex);
            }
        }

        private void OnOnAssetConversionReceivedRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                var requestInstance = GetDtoFromBytes<IRawTimeSeriesServiceCallback_OnAssetConversionReceived_Request>(request);

                        var responseDto = new BaseDTO
                        {
                            CallId = requestInstance.CallId
                        };
                            // Conversion records follow the same list rule, with receptionType
                            // mapped by its integer value.
                            implementation.OnAssetConversionReceived(
                                                      requestInstance.requestId, ((requestInstance.records) ?? Enumerable.Empty<TSAssetConversionRecordDTO>()).Select(dto => dto == null ? null : dto.ConvertToAPIObject()).ToArray(), (TSDataReceptionType)(int)requestInstance.receptionType 
                            );
                    }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnAssetConversionReceived request."), ex);
            }
        }

        private void OnOnAssetDataReceivedRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                var requestInstance = GetDtoFromBytes<IRawTimeSeriesServiceCallback_OnAssetDataReceived_Request>(request);

                        var responseDto = new BaseDTO
                        {
                            CallId = requestInstance.CallId
                        };
                            // Single-record callbacks pass null straight through when the record
                            // is absent, instead of substituting an empty value. Otherwise one
                            // converted API object is passed.
                            implementation.OnAssetDataReceived(
                                                      requestInstance.requestId, requestInstance.record == null ? null : requestInstance.record.ConvertToAPIObject(), (TSDataReceptionType)(int)requestInstance.receptionType 
                            );
                    }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnAssetDataReceived request."), ex);
            }
        }

        private void OnOnAssetCurrencyReceivedRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                var requestInstance = GetDtoFromBytes<IRawTimeSeriesServiceCallback_OnAssetCurrencyReceived_Request>(request);

                        var responseDto = new BaseDTO
                        {
                            CallId = requestInstance.CallId
                        };
                            // The currency record is either null or converted once; receptionType
                            // is cast by number as in the list callbacks.
                            implementation.OnAssetCurrencyReceived(
                                                      requestInstance.requestId, requestInstance.record == null ? null : requestInstance.record.ConvertToAPIObject(), (TSDataReceptionType)(int)requestInstance.receptionType 
                            );
                    }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnAssetCurrencyReceived request."), ex);
            }
        }

        private void OnOnAssetUnitReceivedRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                var requestInstance = GetDtoFromBytes<IRawTimeSeriesServiceCallback_OnAssetUnitReceived_Request>(request);

                        var responseDto = new BaseDTO
                        {
                            CallId = requestInstance.CallId
                        };
                            // The unit record follows the same single-record rule: null stays
                            // null, anything else is converted.
                            implementation.OnAssetUnitReceived(
                                                      requestInstance.requestId, requestInstance.record == null ? null : requestInstance.record.ConvertToAPIObject(), (TSDataReceptionType)(int)requestInstance.receptionType 
                            );
                    }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnAssetUnitReceived request."), ex);
            }
        }

        private void OnOnAssetTimezoneReceivedRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                var requestInstance = GetDtoFromBytes<IRawTimeSeriesServiceCallback_OnAssetTimezoneReceived_Request>(request);

                        var responseDto = new BaseDTO
                        {
                            CallId = requestInstance.CallId
                        };
                            // The timezone record follows the same single-record rule, with the
                            // same numeric reception type cast.
                            implementation.OnAssetTimezoneReceived(
                                                      requestInstance.requestId, requestInstance.record == null ? null : requestInstance.record.ConvertToAPIObject(), (TSDataReceptionType)(int)requestInstance.receptionType 
                            );
                    }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnAssetTimezoneReceived request."), ex);
            }
        }

        private void OnOnAssetExchangeReceivedRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                var requestInstance = GetDtoFromBytes<IRawTimeSeriesServiceCallback_OnAssetExchangeReceived_Request>(request);

                        var responseDto = new BaseDTO
                        {
                            CallId = requestInstance.CallId
                        };
                            // The exchange record follows the same single-record rule, with the
                            // same numeric reception type cast.
                            implementation.OnAssetExchangeReceived(
                                                      requestInstance.requestId, requestInstance.record == null ? null : requestInstance.record.ConvertToAPIObject(), (TSDataReceptionType)(int)requestInstance.receptionType 
                            );
                    }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnAssetExchangeReceived request."), ex);
            }
        }

        private void OnOnFeedsReceivedRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                var requestInstance = GetDtoFromBytes<IRawTimeSeriesServiceCallback_OnFeedsReceived_Request>(request);

                        var responseDto = new BaseDTO
                        {
                            CallId = requestInstance.CallId
                        };
                            // Feed records use the list rule: a null list becomes a zero-length
                            // array and null elements are kept in place.
                            implementation.OnFeedsReceived(
                                                      requestInstance.requestId, ((requestInstance.records) ?? Enumerable.Empty<TSFeedRecordDTO>()).Select(dto => dto == null ? null : dto.ConvertToAPIObject()).ToArray(), (TSDataReceptionType)(int)requestInstance.receptionType 
                            );
                    }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnFeedsReceived request."), ex);
            }
        }

        private void OnOnErrorRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                var requestInstance = GetDtoFromBytes<IRawTimeSeriesServiceCallback_OnError_Request>(request);

                        var responseDto = new BaseDTO
                        {
                            CallId = requestInstance.CallId
                        };
                            // errorType is converted to TSErrorType by number, with no check that
                            // the value is defined. errorMessage passes through unchanged, null
                            // included.
                            implementation.OnError(
                                                      requestInstance.requestId, (TSErrorType)(int)requestInstance.errorType , requestInstance.errorMessage 
                            );
                    }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnError request."), ex);
            }
        }

        private void OnOnStatusChangedRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                var requestInstance = GetDtoFromBytes<IRawTimeSeriesServiceCallback_OnStatusChanged_Request>(request);

                        var responseDto = new BaseDTO
                        {
                            CallId = requestInstance.CallId
                        };
                            // status is converted to TSRequestStatus by its integer value. This is
                            // the only data besides requestId that the callback carries.
                            implementation.OnStatusChanged(
                                                      requestInstance.requestId, (TSRequestStatus)(int)requestInstance.status
                            );
                    }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnStatusChanged request."), ex);
            }
        }

        
        /// <summary>
        /// Returns the stub id for an implementation, creating a stub on first use. A found entry
        /// means a stub already serves this implementation, so only its usage count is raised. For
        /// example, the first call with object X generates a new id and builds a stub. A second
        /// call with X finds that id, increments its count and returns the same id.
        /// </summary>
        internal static string GetStubIdForImplementation(IRawTimeSeriesServiceCallback implementation, IEikonBus bus, IRemotingServices remoteCoreProxy, Ipc.ManagedInfra.IStubManager stubServices)
        {
            string stubId;
            bool alreadyExists = ImplementationToStubIdMap.TryGetValue(implementation, out stubId);
            if (!alreadyExists)
            {
                // The interface name is given to GenerateUniqueStubId. The stub is then built with
                // the non-owning constructor, so the caller keeps control of the implementation's
                // lifetime.
                stubId = GenerateUniqueStubId("IRawTimeSeriesServiceCallback");
                // stubServices is cast to Infra.Stubs.IRemotingServices for the constructor. An
                // object that does not implement that interface throws InvalidCastException here,
                // before any map entry is written.
                new RawTimeSeriesServiceCallbackStubImpl(bus, remoteCoreProxy, (Infra.Stubs.IRemotingServices)stubServices, stubId, implementation);
                // TryAdd returns false only if an entry for this implementation appeared after the
                // lookup above. In that case the error is logged and the id generated here is
                // still returned.
                bool result = ImplementationToStubIdMap.TryAdd(implementation, stubId);
                if (!result)
                {
                    Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while adding in ImplementationToStubIdMap"));
                } 
            }
            else
            {
                // Reuse path: no stub is built, and the id read from the map is returned as is.
                stubServices.IncrementStubUsageCount(stubId);
            }
            return stubId;
            
        }

        /// <summary>
        /// Cleanup runs only when disposing is true. On the finalizer path, only the base class is
        /// called.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Remove Stub as the implementation was initialized here
                string removeStubId;
                // This removal must run before the field is nulled. The map is keyed by the
                // implementation object, and ConcurrentDictionary throws on a null key. After
                // removal, a later GetStubIdForImplementation call for the same object builds a
                // fresh stub.
                ImplementationToStubIdMap.TryRemove(implementation, out removeStubId);

                // Only an owning stub disposes the implementation. Implementations passed through
                // the non-owning constructor are left for their creator to dispose.
                if (isImplementationOwner)
                {
                    IDisposable disposable = implementation as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    } 
                }
                // Dropping the reference lets the implementation be collected once nothing else
                // holds it.
                implementation = null;
            }
            
            // Called last and on both paths, so the base class releases its own resources after
            // this class has removed its map entry.
            base.Dispose(disposing);
        }

        
    }
}
