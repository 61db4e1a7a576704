/*
 * Builds an ordered list of TSTasFilter entries that narrow a time series request, through a
 * fluent API where each call changes one shared list and returns the same RequestFilter for
 * chaining. Venue, contributor and broker methods bind a string field filter to a fixed field
 * name. The nested helpers hold the parent and a field name and write straight into the parent's
 * private list. Numeric bounds and the out-of-session flag replace any earlier entry of their
 * kind, while In and NotIn keep per-field include and exclude entries consistent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl
{
    internal class RequestFilter : IRequestFilter
    {
        /// <summary>
        /// Returns the live list rather than a copy, so callers see entries added by later builder
        /// calls; order can shift because In inserts its ExcludeAllSources marker at index 0.
        /// </summary>
        public IEnumerable<TSTasFilter> Filters
        {
            get { return this.filters; }
        }

        /// <summary>
        /// Each Venue, Contributor and Broker overload creates a fresh string field filter bound to
        /// this instance and a fixed field name, so calls on different fields accumulate in the
        /// same list.
        /// </summary>
        public IRequestFilter VenueIn( IEnumerable<string> venues )
        {
            return StringValueOfField( "VENUEID" ).In( venues );
        }

        public IRequestFilter VenueIn( string venue, params string[] additionalVenues )
        {
            return StringValueOfField( "VENUEID" ).In( venue, additionalVenues );
        }

        public IRequestFilter VenueNotIn( IEnumerable<string> venues )
        {
            return StringValueOfField( "VENUEID" ).NotIn( venues );
        }

        public IRequestFilter VenueNotIn( string venue, params string[] additionalVenues )
        {
            return StringValueOfField( "VENUEID" ).NotIn( venue, additionalVenues );
        }

        public IRequestFilter ContributorIn( IEnumerable<string> contributors )
        {
            return StringValueOfField( "CONTRIB_ID" ).In( contributors );
        }

        public IRequestFilter ContributorIn( string contributor, params string[] additionalContributors )
        {
            return StringValueOfField( "CONTRIB_ID" ).In( contributor, additionalContributors );
        }

        public IRequestFilter ContributorNotIn( IEnumerable<string> contributors )
        {
            return StringValueOfField( "CONTRIB_ID" ).NotIn( contributors );
        }

        public IRequestFilter ContributorNotIn( string contributor, params string[] additionalContributors )
        {
            return StringValueOfField( "CONTRIB_ID" ).NotIn
                (
                    contributor,
                    additionalContributors
                );
        }

        public IRequestFilter BrokerIn( IEnumerable<string> brokers )
        {
            return StringValueOfField( "BROKERID" ).In( brokers );
        }

        public IRequestFilter BrokerIn( string broker, params string[] additionalBrokers )
        {
            return StringValueOfField( "BROKERID" ).In( broker, additionalBrokers );
        }

        public IRequestFilter BrokerNotIn( IEnumerable<string> brokers )
        {
            return StringValueOfField( "BROKERID" ).NotIn( brokers );
        }

        public IRequestFilter BrokerNotIn( string broker, params string[] additionalBrokers )
        {
            return StringValueOfField( "BROKERID" ).NotIn( broker, additionalBrokers );
        }

        /// <summary>
        /// The returned helper keeps only the parent and the field name, so it can be dropped after
        /// one call; all its effects land in this instance's list.
        /// </summary>
        public IRequestStringFieldFilter StringValueOfField( string fieldName )
        {
            return new RequestStringFieldFilter( this, fieldName );
        }

        public IRequestNumericFieldFilter NumericValueOfField( string fieldName )
        {
            return new RequestNumericFieldFilter( this, fieldName );
        }

        /// <summary>
        /// Removes every earlier out-of-session entry before adding one, so after this call the
        /// list holds exactly one such entry and the latest argument wins.
        /// </summary>
        public IRequestFilter IncludeOutOfSessionRecords( bool include )
        {
            this.filters.RemoveAll( f => f.FilterType == TasFilterType.OutOfSessionRecords );
            this.filters.Add( new TSTasFilter { BoolValue = include, FilterType = TasFilterType.OutOfSessionRecords } );
            return this;
        }

        /// <summary>
        /// Shared with the nested helper classes, which reach into it directly; the list is never
        /// replaced, only changed in place.
        /// </summary>
        private readonly List<TSTasFilter> filters = new List<TSTasFilter>();

        private class RequestNumericFieldFilter : IRequestNumericFieldFilter
        {
            private readonly string fieldName;
            private readonly RequestFilter requestFilter;

            public RequestNumericFieldFilter( RequestFilter requestFilter, string fieldName )
            {
                this.requestFilter = requestFilter;
                this.fieldName = fieldName;
            }
            
            /// <summary>
            /// Field names compare ordinally, so "Price" and "PRICE" get separate bounds. Example:
            /// GreaterOrEqual(5) then GreaterOrEqual(7) on one field leaves a single SetMinValue of
            /// 7; nothing compares it with a SetMaxValue on that field.
            /// </summary>
            public IRequestFilter GreaterOrEqual( double compareValue )
            {
                this.requestFilter.filters.RemoveAll
                (
                    f => string.Equals( f.Fact, this.fieldName, StringComparison.Ordinal ) && f.FilterType == TasFilterType.SetMinValue
                );

                this.requestFilter.filters.Add
                (
                    new TSTasFilter
                    {
                        DoubleValue = compareValue,
                        FilterType = TasFilterType.SetMinValue,
                        Fact = this.fieldName
                    }
                );

                return this.requestFilter;
            }

            /// <summary>
            /// Mirrors GreaterOrEqual for the SetMaxValue entry: any earlier upper bound on the
            /// same field is dropped first, so the last call wins.
            /// </summary>
            public IRequestFilter LessOrEqual( double compareValue )
            {
                this.requestFilter.filters.RemoveAll
                (
                    f =>
                    string.Equals( f.Fact, this.fieldName, StringComparison.Ordinal ) && f.FilterType == TasFilterType.SetMaxValue
                );

                this.requestFilter.filters.Add
                (
                    new TSTasFilter
                    {
                        DoubleValue = compareValue,
                        FilterType = TasFilterType.SetMaxValue,
                        Fact = this.fieldName
                    }
                );

                return this.requestFilter;
            }
        }

        private class RequestStringFieldFilter : IRequestStringFieldFilter
        {
            private readonly string fieldName;
            private readonly RequestFilter requestFilter;

            public RequestStringFieldFilter( RequestFilter requestFilter, string fieldName )
            {
                this.requestFilter = requestFilter;
                this.fieldName = fieldName;
            }

            /// <summary>
            /// Only the first value is null-checked here; it is combined with the extra values
            /// through ToEnumerable and handled by the sequence overload.
            /// </summary>
            public IRequestFilter In( string fieldValue, params string[] additionalFieldValues )
            {
                Ensure.ArgumentNotNull( fieldValue, "fieldValue" );
                return this.In( fieldValue.ToEnumerable( additionalFieldValues ) );
            }

            public IRequestFilter In( IEnumerable<string> fieldValues )
            {
                Ensure.ArgumentNotNull( fieldValues, "fieldValues" );

                // A value is skipped when the field already has an IncludeSource or ExcludeSource
                // entry for it, so duplicates in the input add nothing and a value excluded
                // earlier by NotIn stays excluded.
                foreach ( string fieldValue in fieldValues )
                {
                    if
                    (
                        !this.requestFilter.filters.Any
                        (
                            f =>
                            string.Equals( f.Fact, this.fieldName, StringComparison.Ordinal ) &&
                            string.Equals( f.StringValue, fieldValue, StringComparison.Ordinal ) &&
                            ( f.FilterType == TasFilterType.ExcludeSource ||
                              f.FilterType == TasFilterType.IncludeSource )
                        )
                    )
                    {
                        // If we don't have any '=' or '!=' filters, add an '=' to the beginning of the filters.
                        if
                        (
                            !this.requestFilter.filters.Any
                            (
                                f =>
                                string.Equals( f.Fact, this.fieldName, StringComparison.Ordinal ) &&
                                f.FilterType == TasFilterType.ExcludeAllSources
                            )
                        )
                        {
                            // The marker goes to index 0, ahead of every entry already present,
                            // including other fields', so a later field's marker lands in front of
                            // an earlier one's. Example: VenueIn("A", "B") on an empty filter
                            // yields [ExcludeAllSources VENUEID, IncludeSource A, IncludeSource
                            // B].
                            this.requestFilter.filters.Insert
                            (
                                0,
                                new TSTasFilter
                                {
                                    FilterType = TasFilterType.ExcludeAllSources,
                                    Fact = this.fieldName
                                }
                            );
                        }

                        this.requestFilter.filters.Add
                        (
                            new TSTasFilter
                            {
                                StringValue = fieldValue,
                                FilterType = TasFilterType.IncludeSource,
                                Fact = this.fieldName
                            }
                        );
                    }
                }

                return this.requestFilter;
            }

            /// <summary>
            /// Same null-check and delegation as the two-argument In.
            /// </summary>
            public IRequestFilter NotIn( string fieldValue, params string[] additionalFieldValues )
            {
                Ensure.ArgumentNotNull( fieldValue, "fieldValue" );
                return this.NotIn( fieldValue.ToEnumerable( additionalFieldValues ) );
            }

            public IRequestFilter NotIn( IEnumerable<string> fieldValues )
            {
                Ensure.ArgumentNotNull( fieldValues, "fieldValues" );

                foreach ( string fieldValue in fieldValues )
                {
                    // Matches on field and value whatever the filter type, so the result may be an
                    // IncludeSource, an ExcludeSource or nothing; an existing ExcludeSource leaves
                    // the list unchanged.
                    var filter = this.requestFilter.filters.FirstOrDefault
                    (
                        f =>
                        string.Equals( f.Fact, this.fieldName, StringComparison.Ordinal ) &&
                        string.Equals( f.StringValue, fieldValue, StringComparison.Ordinal )
                    );

                    // If we have a filter with '=' find it to remove it.
                    if ( ( filter != null ) && ( filter.FilterType == TasFilterType.IncludeSource ) )
                    {
                        // Dropping the include leaves the field's ExcludeAllSources marker in
                        // place. Example: VenueIn("A", "B").VenueNotIn("A") yields
                        // [ExcludeAllSources VENUEID, IncludeSource B].
                        this.requestFilter.filters.Remove( filter );
                    }

                    // If we don't have a filter with '!=' add it.
                    else if ( filter == null )
                    {
                        // An explicit ExcludeSource is added only when the field has no
                        // ExcludeAllSources marker; with a marker present, a value without an
                        // IncludeSource needs no entry. Example: VenueNotIn("C") on an empty
                        // filter yields [ExcludeSource C]; a later VenueIn("D") gives
                        // [ExcludeAllSources VENUEID, ExcludeSource C, IncludeSource D].
                        if
                        (
                            !this.requestFilter.filters.Any
                            (
                                f =>
                                f.FilterType == TasFilterType.ExcludeAllSources &&
                                string.Equals( f.Fact, this.fieldName, StringComparison.Ordinal )
                            )
                        )
                        {
                            this.requestFilter.filters.Add
                            (
                                new TSTasFilter
                                {
                                    StringValue = fieldValue,
                                    FilterType = TasFilterType.ExcludeSource,
                                    Fact = this.fieldName
                                }
                            );
                        }
                    }
                }

                // Returns the parent, so chaining continues on the whole filter rather than on
                // this one field.
                return this.requestFilter;
            }
        }
    }
}
