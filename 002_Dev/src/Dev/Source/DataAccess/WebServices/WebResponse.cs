/*
 * Wraps an HTTP response as a status code, a body and a string dictionary of additional values.
 * One constructor reads an IPC payload and turns its parallel key and value arrays into that
 * dictionary through Convert, which validates them first. The other takes a status and body and
 * leaves the dictionary empty. Invalid arrays are logged and produce an empty dictionary instead
 * of an exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Common.Logging;
using CyvaVio.Eikon.Ipc;

namespace CyvaVio.Desktop.SDK.DataAccess.WebServices
{
    internal class WebResponse
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        #endregion Fields

        #region Constructors

        public WebResponse(HttpResponsePayload httpResponsePayload)
        {
            StatusCode = httpResponsePayload.HttpStatus;
            Body = httpResponsePayload.Body;
            // Convert always returns a dictionary, so AdditionalValues is never null, though it
            // may be empty.
            AdditionalValues = Convert(httpResponsePayload.AdditionalKeys, httpResponsePayload.AdditionalValues);
        }

        public WebResponse(int statusCode, string body)
        {
            StatusCode = statusCode;
            Body = body;
            AdditionalValues = new Dictionary<string, string>();
        }

        #endregion Constructors

        #region Public Properties

        public IDictionary<string, string> AdditionalValues
        {
            get;
            private set;
        }

        public string Body
        {
            get;
            private set;
        }

        public int StatusCode
        {
            get;
            private set;
        }

        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// The checks stop at the first failure, so only one specific warning is logged. For
        /// example, keys [a, a] with values [1, 2] fail only the uniqueness test, which keeps
        /// ToDictionary from throwing on a duplicate key. Null values are allowed.
        /// </summary>
        private static bool AreValidKeyValuesArrays(string[] keys, string[] values)
        {
            // https://msdn.microsoft.com/en-us/library/ms233788.aspx
            var valid = true;

            // Check null keys
            if (keys.Any(k => k == null))
            {
                Logger.Warn(CultureInfo.InvariantCulture, m => m("Unable to convert keys/values arrays to dictionary: at least one key is null."));
                valid = false;
            }

            // Check identical arrya length
            else if (keys.LongLength != values.LongLength)
            {
                Logger.Warn(CultureInfo.InvariantCulture,
                    m => m("Unable to convert keys/values arrays to dictionary: keys and values arrays do not have the same length."));
                valid = false;
            }

            // Check unique keys
            else if (keys.GroupBy(k => k).Any(k => k.Count() > 1))
            {
                Logger.Warn(CultureInfo.InvariantCulture, m => m("Unable to convert keys/values arrays to dictionary: keys are not unique."));
                valid = false;
            }

            return valid;
        }

        private static IDictionary<string, string> Convert(string[] keys, string[] values)
        {
            // Initialize dictionary
            var dictionary = new Dictionary<string, string>();

            // Make sure we don't have any null here
            keys = keys ?? new string[0];
            // When both arrays are null, the result is an empty dictionary and no warning is
            // logged. Null keys with two values instead fail the length check.
            values = values ?? new string[0];

            // Convert arrays to dictionary
            if (AreValidKeyValuesArrays(keys, values))
            {
                // The lengths are equal here, so Zip pairs every key with the value at the same
                // index.
                dictionary = keys.Zip(values, (k, v) => new KeyValuePair<string, string>(k, v)).ToDictionary(k => k.Key, v => v.Value);
            }

            // Log a warning
            else
            {
                Logger.Warn(CultureInfo.InvariantCulture, m => m("Unable to convert keys/values arrays to dictionary; data will be lost - returning an empty dictionary."));
            }

            return dictionary;
        }

        #endregion Private Methods
    }
}
