/*
 * Defines a fluent builder for table requests over instruments and fields, with an optional
 * interval. WithInterval leaves the request builder for one of four interval kinds, each started
 * from an absolute or relative bound. The To-side and relative From-side steps then offer only the
 * other bound, a point count, or FromNow/ToNow, and each returns the request builder so the chain
 * continues. Send takes the response callback and returns a handle that can be cancelled and that
 * reports the instruments, fields, normalization flag and interval it was built with.
 */
using System;
using System.Collections.Generic;
using CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval;
using CyvaVio.Desktop.SDK.Tools;

namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData
{
    public enum SymbolType
    {
        Ric,
        Cusip,
        Isin,
        Sedol,
        Ticker
    }

    /// <summary>
    /// Numbering starts at 1, so a cast gives the quarter number: (int)Quarter.Third is 3, while
    /// default(Quarter) is 0 and matches no member.
    /// </summary>
    enum Quarter
    {
        First = 1,
        Second,
        Third,
        Fourth
    }

    /// <summary>
    /// Starts at 1 like Quarter, so (int)SemiAnnual.Second is 2 and the default value 0 is not a
    /// member.
    /// </summary>
    enum SemiAnnual
    {
        First = 1,
        Second
    }

    /// <summary>
    /// This is not the time series IntervalType, which has the same name in another namespace, so
    /// code that imports both must qualify it.
    /// </summary>
    enum IntervalType
    {
        CalendarYear,
        FiscalYear,
        FiscalQuarter,
        FiscalSemiAnnual,
    }

    interface IDataTableIntervalSetup
    {
        IDataTableYearSetup CalendarYear { get; }
        IDataTableYearSetup FiscalYear { get; }
        IDataTableQuarterSetup FiscalQuarter { get; }
        IDataTableSemiAnnualSetup FiscalSemiAnnual { get; }
    }

    interface IDataTableYearSetup
    {
        /// <summary>
        /// FromYear and ToYear take a year number, while From and To take a count of years; they
        /// need different names because both would otherwise have the same single int signature.
        /// </summary>
        IDataTableFromAbsoluteYearSetup FromYear(int year);
        IDataTableFromRelativeYearSetup From(int numberOfYears);
        IDataTableToAbsoluteYearSetup ToYear(int year);
        IDataTableToRelativeYearSetup To(int numberOfYears);
    }

    interface IDataTableToAbsoluteYearSetup
    {
        IDataTableRequestSetup From(int year);
        IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints);
    }

    interface IDataTableToRelativeYearSetup
    {
        IDataTableRequestSetup From(int numberOfYears);
        /// <summary>
        /// FromNow takes no count and closes the open side of the interval at the present.
        /// </summary>
        IDataTableRequestSetup FromNow();
        IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints);
    }

    interface IDataTableFromRelativeYearSetup
    {
        IDataTableRequestSetup To(int numberOfYears);
        IDataTableRequestSetup ToNow();
        IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints);
    }

    interface IDataTableQuarterSetup
    {
        /// <summary>
        /// The absolute and relative overloads differ by arity: a (year, quarter) pair against a
        /// single quarter count.
        /// </summary>
        IDataTableFromAbsoluteQuarterSetup From(int year, Quarter quarter);
        IDataTableFromRelativeQuarterSetup From(int numberOfQuarters);
        IDataTableToAbsoluteQuarterSetup To(int year, Quarter quarter);
        IDataTableToRelativeQuarterSetup To(int numberOfQuarters);
    }

    interface IDataTableSemiAnnualSetup
    {
        IDataTableFromAbsoluteSemiAnnualSetup From(int year, SemiAnnual seminAnnual);
        IDataTableFromRelativeSemiAnnualSetup From(int numberOfSemiAnnuals);
        IDataTableToAbsoluteSemiAnnualSetup To(int year, SemiAnnual semiAnnual);
        IDataTableToRelativeSemiAnnualSetup To(int numberOfSemiAnnuals);
    }

    interface IDataTableToAbsoluteQuarterSetup
    {
        IDataTableRequestSetup From(int year, Quarter quarter);
        IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints);
    }

    interface IDataTableToAbsoluteSemiAnnualSetup
    {
        IDataTableRequestSetup From(int year, SemiAnnual semiAnnual);
        IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints);
    }

    interface IDataTableToRelativeQuarterSetup
    {
        IDataTableRequestSetup From(int numberOfQuarters);
        IDataTableRequestSetup FromNow();
        IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints);
    }

    interface IDataTableToRelativeSemiAnnualSetup
    {
        IDataTableRequestSetup From(int numberOfSemiAnnuals);
        IDataTableRequestSetup FromNow();
        IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints);
    }

    interface IDataTableFromRelativeSemiAnnualSetup
    {
        IDataTableRequestSetup To(int numberOfSemiAnnuals);
        IDataTableRequestSetup ToNow();
        IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints);
    }

    interface IDataTableRequestSetup
    {
        IDataTableRequestSetup WithInstrument(string instrument);
        IDataTableRequestSetup WithInstruments(IEnumerable<string> instruments);
        /// <summary>
        /// The head parameter plus the params array means this overload cannot be called with no
        /// instrument, whereas the IEnumerable overload accepts an empty sequence.
        /// </summary>
        IDataTableRequestSetup WithInstruments(string instrument, params string[] additionalInstruments);

        IDataTableRequestSetup WithField(string field);
        IDataTableRequestSetup WithFields(IEnumerable<string> fields);
        IDataTableRequestSetup WithFields(string field, params string[] additionalFields);
        
        /// <summary>
        /// The argument defaults to true, so WithNormalization() turns normalization on and false
        /// turns it off.
        /// </summary>
        IDataTableRequestSetup WithNormalization(bool normalize = true);

        /// <summary>
        /// Switches from the request builder to the interval builder, whose completing calls hand
        /// the request builder back.
        /// </summary>
        IDataTableIntervalSetup WithInterval();

        IDataTableRequest Send(Action<DataTableResponse> dataTableResponse);
    }

    interface IDataTableRequest
    {
        void Cancel();

        IEnumerable<string> Instruments { get; }
        IEnumerable<string> Fields { get; }
        bool IsNormalized { get; }

        IDataTableInterval Interval { get; }
    }

    interface IDataTableInterval
    {
        /// <summary>
        /// These are nullable so that an interval can leave a bound unset, for example one bound
        /// plus NumberOfPoints.
        /// </summary>
        int? From { get; }
        int? To { get; }

        int? FromUnit { get; }
        int? ToUnit { get; }

        int? NumberOfPoints { get; }

        IntervalType IntervalType { get; }
    }
}
