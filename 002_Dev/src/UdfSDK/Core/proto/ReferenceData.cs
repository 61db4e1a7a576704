/*
 * Defines protobuf-net message contracts for a structured error report and for a row of values;
 * none of these classes serializes itself. A BaseFault is the root of the error tree, with a
 * Description, a snapshotFault and InternalDetails. The POS list in InternalDetails holds
 * PointOfService entries, and each entry has its own ErrorStack of BaseInternalError items,
 * request context, machine names and a ProtoDateTime stamp. Each BaseInternalError has slots for a
 * module location and for several kinds of error detail. Every class holds only data and keeps
 * undeclared fields in an extension store, so callers build or read the tree and pass it to a
 * protobuf-net serializer.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData {


/// <summary>
/// Holds a signed count and a scale tag under the contract name "DateTime". Nothing here converts
/// the pair to or from a System.DateTime, so any code that does must agree on what each scale
/// means. The contract name differs from the class name; that affects schema output but not the
/// bytes, because protobuf-net writes only field numbers.
/// </summary>
[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DateTime")]
internal class ProtoDateTime : global::ProtoBuf.IExtensible
{
  /// <summary>
  /// Field initializers must match the DefaultValue attributes throughout this file. protobuf-net
  /// skips writing a member whose value equals its declared default, and a reader that finds the
  /// field missing keeps the initializer, so a mismatch would silently change the value on a round
  /// trip.
  /// </summary>
  private long _value = default(long);
  /// <summary>
  /// ZigZag maps signed values to small unsigned varints so that negatives stay short. For example,
  /// -1 becomes 1 and 1 becomes 2, each one byte, where a plain two's-complement varint spends ten
  /// bytes on -1. Changing the DataFormat changes the bytes and breaks readers of existing data.
  /// </summary>
  [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
  [global::System.ComponentModel.DefaultValue(default(long))]
  public long value
  {
    get { return _value; }
    set { _value = value; }
  }

  /// <summary>
  /// Defaults to DAYS, whose number is 0. Because the DefaultValue attribute agrees, a DAYS scale
  /// is not written at all, and a reader that finds field 2 absent gets DAYS back.
  /// </summary>
  private ProtoDateTime.TimeSpanScale _scale = ProtoDateTime.TimeSpanScale.DAYS;
[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"scale", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
  [global::System.ComponentModel.DefaultValue(ProtoDateTime.TimeSpanScale.DAYS)]
  public ProtoDateTime.TimeSpanScale scale
  {
    get { return _scale; }
    set { _scale = value; }
  }
  /// <summary>
  /// The enum numbers are what goes on the wire, so members can be renamed but their numbers must
  /// not change; each ProtoEnum Value repeats the member's own number, and the two must stay equal.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"TimeSpanScale")]
  public enum TimeSpanScale
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"DAYS", Value=0)]
    DAYS = 0,
    [global::ProtoBuf.ProtoEnum(Name=@"HOURS", Value=1)]
    HOURS = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"MINUTES", Value=2)]
    MINUTES = 2,
    [global::ProtoBuf.ProtoEnum(Name=@"SECONDS", Value=3)]
    SECONDS = 3,
    [global::ProtoBuf.ProtoEnum(Name=@"MILLISECONDS", Value=4)]
    MILLISECONDS = 4,
    [global::ProtoBuf.ProtoEnum(Name=@"TICKS", Value=5)]
    TICKS = 5,
    /// <summary>
    /// The jump from 5 to 15 leaves 6 through 14 unassigned, so code that validates a scale must
    /// not assume a contiguous range.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"MINMAX", Value=15)]
    MINMAX = 15
  }

  /// <summary>
  /// Holds fields this contract does not declare. protobuf-net fills it while reading, so those
  /// fields are written back out on the next serialization instead of being dropped.
  /// </summary>
  private global::ProtoBuf.IExtension extensionObject;
  /// <summary>
  /// Returns the extension store and creates it on first use only when createIfMissing is true;
  /// with false it returns null until some undeclared field has been read.
  /// </summary>
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Carries a single unsigned code. An instance whose code is 0 encodes to zero bytes, because the
/// default is skipped.
/// </summary>
[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ApplicationError")]
internal class ApplicationError : global::ProtoBuf.IExtensible
{
  private uint _nativeCode = default(uint);
  /// <summary>
  /// TwosComplement on a uint writes a plain varint: 300 takes two bytes, and any value at or above
  /// 2^28 takes five.
  /// </summary>
  [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"nativeCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
  [global::System.ComponentModel.DefaultValue(default(uint))]
  public uint nativeCode
  {
    get { return _nativeCode; }
    set { _nativeCode = value; }
  }
  private global::ProtoBuf.IExtension extensionObject;
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Root of an error report. Each of the three members is a nested message that is written only when
/// non-null, and a reader that finds one absent leaves the property null, so consumers must
/// null-check all three.
/// </summary>
[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BaseFault")]
internal class BaseFault : global::ProtoBuf.IExtensible
{
  private Description _Description = null;
  [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Description", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue(null)]
  public Description Description
  {
    get { return _Description; }
    set { _Description = value; }
  }
  private InternalDetails _InternalDetails = null;
  [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"InternalDetails", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue(null)]
  public InternalDetails InternalDetails
  {
    get { return _InternalDetails; }
    set { _InternalDetails = value; }
  }
  private snapshotFault _snapshotFault = null;
  [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"snapshotFault", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue(null)]
  public snapshotFault snapshotFault
  {
    get { return _snapshotFault; }
    set { _snapshotFault = value; }
  }
  private global::ProtoBuf.IExtension extensionObject;
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// One entry in a PointOfService error stack. Fields 4 through 11 are separate slots for different
/// error kinds, and nothing here enforces that only one is set, so a writer may fill several and a
/// reader should check each. Setting a slot to an empty instance still marks it present: an
/// UnexpectedError is written as tag 9 with length 0 and is read back as a non-null object.
/// </summary>
[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BaseInternalError")]
internal class BaseInternalError : global::ProtoBuf.IExtensible
{
  /// <summary>
  /// A null source is skipped when writing and comes back as "" after a round trip, the same as an
  /// explicit empty string.
  /// </summary>
  private string _source = "";
  [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"source", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue("")]
  public string source
  {
    get { return _source; }
    set { _source = value; }
  }

  private Description _ErrMessage = null;
  [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ErrMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue(null)]
  public Description ErrMessage
  {
    get { return _ErrMessage; }
    set { _ErrMessage = value; }
  }
  private BaseInternalErrorModule _Module = null;
  [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Module", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue(null)]
  public BaseInternalErrorModule Module
  {
    get { return _Module; }
    set { _Module = value; }
  }
  /// <summary>
  /// SystemError, ApplicationError, TcpError and HttpError all carry nativeCode as field 1 with the
  /// same encoding, so their bytes are interchangeable; only the slot number here (4, 5, 6 or 7)
  /// tells which kind a code belongs to.
  /// </summary>
  private SystemError _SystemError = null;
  [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"SystemError", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue(null)]
  public SystemError SystemError
  {
    get { return _SystemError; }
    set { _SystemError = value; }
  }
  private ApplicationError _ApplicationError = null;
  [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"ApplicationError", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue(null)]
  public ApplicationError ApplicationError
  {
    get { return _ApplicationError; }
    set { _ApplicationError = value; }
  }
  private TcpError _TcpError = null;
  [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"TcpError", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue(null)]
  public TcpError TcpError
  {
    get { return _TcpError; }
    set { _TcpError = value; }
  }
  private HttpError _HttpError = null;
  [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"HttpError", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue(null)]
  public HttpError HttpError
  {
    get { return _HttpError; }
    set { _HttpError = value; }
  }
  private XmlParserError _XmlParserError = null;
  [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"XmlParserError", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue(null)]
  public XmlParserError XmlParserError
  {
    get { return _XmlParserError; }
    set { _XmlParserError = value; }
  }
  private UnexpectedError _UnexpectedError = null;
  [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"UnexpectedError", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue(null)]
  public UnexpectedError UnexpectedError
  {
    get { return _UnexpectedError; }
    set { _UnexpectedError = value; }
  }
  private Soap11Fault _Soap11Fault = null;
  [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"Soap11Fault", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue(null)]
  public Soap11Fault Soap11Fault
  {
    get { return _Soap11Fault; }
    set { _Soap11Fault = value; }
  }
  private Soap12Fault _Soap12Fault = null;
  [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"Soap12Fault", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue(null)]
  public Soap12Fault Soap12Fault
  {
    get { return _Soap12Fault; }
    set { _Soap12Fault = value; }
  }
  private global::ProtoBuf.IExtension extensionObject;
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BaseInternalErrorModule")]
internal class BaseInternalErrorModule : global::ProtoBuf.IExtensible
{
  private string _name = "";
  [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue("")]
  public string name
  {
    get { return _name; }
    set { _name = value; }
  }

  private int _line = default(int);
/// <summary>
/// TwosComplement on an int sign-extends negatives, so a line of -1 costs ten bytes, unlike the
/// ZigZag long in ProtoDateTime.
/// </summary>
[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"line", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
  [global::System.ComponentModel.DefaultValue(default(int))]
  public int line
  {
    get { return _line; }
    set { _line = value; }
  }
  private global::ProtoBuf.IExtension extensionObject;
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Holds three strings, each omitted when empty. An all-empty identity therefore encodes to zero
/// bytes, yet when set as RequestContext.CallerIdentity it still appears as a present, zero-length
/// field.
/// </summary>
[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CallerIdentity")]
internal class CallerIdentity : global::ProtoBuf.IExtensible
{
  private string _callerIP = "";
  [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"callerIP", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue("")]
  public string callerIP
  {
    get { return _callerIP; }
    set { _callerIP = value; }
  }

  private string _userName = "";
[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"userName", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue("")]
  public string userName
  {
    get { return _userName; }
    set { _userName = value; }
  }

  private string _tornadoUserID = "";
[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"tornadoUserID", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue("")]
  public string tornadoUserID
  {
    get { return _tornadoUserID; }
    set { _tornadoUserID = value; }
  }
  private global::ProtoBuf.IExtension extensionObject;
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Text paired with a language tag whose default is "en-US" rather than empty. A lang of "en-US" is
/// not written, and a reader missing field 1 restores "en-US"; a lang of "" is written explicitly
/// because it differs from the default.
/// </summary>
[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Description")]
internal class Description : global::ProtoBuf.IExtensible
{
  private string _lang = "en-US";
  [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"lang", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue("en-US")]
  public string lang
  {
    get { return _lang; }
    set { _lang = value; }
  }

  /// <summary>
  /// Value defaults to ""; a null or empty Value is omitted and reads back as "".
  /// </summary>
  private string _Value = "";
[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Value", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue("")]
  public string Value
  {
    get { return _Value; }
    set { _Value = value; }
  }
  private global::ProtoBuf.IExtension extensionObject;
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Has no declared fields, so an instance encodes to zero bytes. Anything a peer sends inside it
/// lands in the extension store and is re-emitted on write.
/// </summary>
[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ExtendedErrInfo")]
internal class ExtendedErrInfo : global::ProtoBuf.IExtensible
{
  private global::ProtoBuf.IExtension extensionObject;
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Same shape and encoding as ApplicationError and SystemError; only its slot in BaseInternalError
/// sets it apart.
/// </summary>
[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"HttpError")]
internal class HttpError : global::ProtoBuf.IExtensible
{
  private uint _nativeCode = default(uint);
  [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"nativeCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
  [global::System.ComponentModel.DefaultValue(default(uint))]
  public uint nativeCode
  {
    get { return _nativeCode; }
    set { _nativeCode = value; }
  }
  private global::ProtoBuf.IExtension extensionObject;
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Wraps the list of PointOfService entries; the list itself is the only declared content.
/// </summary>
[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InternalDetails")]
internal class InternalDetails : global::ProtoBuf.IExtensible
{
  /// <summary>
  /// The list is readonly and has no setter, so protobuf-net adds decoded items to this existing
  /// instance, and deserializing into an object that already has entries appends rather than
  /// replaces. Each element is written as its own tag-1 record in list order, and an empty list
  /// writes nothing.
  /// </summary>
  private readonly global::System.Collections.Generic.List<PointOfService> _POS = new global::System.Collections.Generic.List<PointOfService>();
  [global::ProtoBuf.ProtoMember(1, Name=@"POS", DataFormat = global::ProtoBuf.DataFormat.Default)]
  public global::System.Collections.Generic.List<PointOfService> POS
  {
    get { return _POS; }
  }

  private global::ProtoBuf.IExtension extensionObject;
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Describes one point of service: an ordered error stack, the request context, application and
/// computer names, and a timestamp.
/// </summary>
[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PointOfService")]
internal class PointOfService : global::ProtoBuf.IExtensible
{
  /// <summary>
  /// Same readonly-list rules as InternalDetails.POS: items are appended on read, each is written
  /// as one tag-1 record in order, and nothing is written when the list is empty.
  /// </summary>
  private readonly global::System.Collections.Generic.List<BaseInternalError> _ErrorStack = new global::System.Collections.Generic.List<BaseInternalError>();
  [global::ProtoBuf.ProtoMember(1, Name=@"ErrorStack", DataFormat = global::ProtoBuf.DataFormat.Default)]
  public global::System.Collections.Generic.List<BaseInternalError> ErrorStack
  {
    get { return _ErrorStack; }
  }
  private RequestContext _RequestContext = null;
  [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"RequestContext", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue(null)]
  public RequestContext RequestContext
  {
    get { return _RequestContext; }
    set { _RequestContext = value; }
  }
  private ExtendedErrInfo _ExtendedErrInfo = null;
  [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ExtendedErrInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue(null)]
  public ExtendedErrInfo ExtendedErrInfo
  {
    get { return _ExtendedErrInfo; }
    set { _ExtendedErrInfo = value; }
  }
  /// <summary>
  /// applicationName and computerName default to "" and are skipped when empty; a null reads back
  /// as "".
  /// </summary>
  private string _applicationName = "";
  [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"applicationName", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue("")]
  public string applicationName
  {
    get { return _applicationName; }
    set { _applicationName = value; }
  }

  private string _computerName = "";
[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"computerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue("")]
  public string computerName
  {
    get { return _computerName; }
    set { _computerName = value; }
  }

  /// <summary>
  /// The timestamp's meaning depends on its value and scale pair; when it is null nothing is
  /// written, and a reader gets null back.
  /// </summary>
  private ProtoDateTime _timeStamp = null;
[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"timeStamp", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue(null)]
  public ProtoDateTime timeStamp
  {
    get { return _timeStamp; }
    set { _timeStamp = value; }
  }
  private global::ProtoBuf.IExtension extensionObject;
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Holds a pair of strings; both default to "" and are skipped when empty, so an empty identifier
/// encodes to zero bytes.
/// </summary>
[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReqIdentifier")]
internal class ReqIdentifier : global::ProtoBuf.IExtensible
{
  private string _namespace = "";
  /// <summary>
  /// The @ prefix lets a C# keyword serve as the property name; the contract name stays
  /// "namespace", and the field is matched by number 1 in any case.
  /// </summary>
  [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"namespace", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue("")]
  public string @namespace
  {
    get { return _namespace; }
    set { _namespace = value; }
  }

  private string _name = "";
[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue("")]
  public string name
  {
    get { return _name; }
    set { _name = value; }
  }
  private global::ProtoBuf.IExtension extensionObject;
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// The field numbers are declared out of order (3, 1, 2, 4). protobuf-net writes by field number,
/// not declaration order, so reordering these members changes nothing on the wire, while changing a
/// number breaks compatibility.
/// </summary>
[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestContext")]
internal class RequestContext : global::ProtoBuf.IExtensible
{
  private string _transactionId = "";
  [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"transactionId", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue("")]
  public string transactionId
  {
    get { return _transactionId; }
    set { _transactionId = value; }
  }
  private CallerIdentity _CallerIdentity = null;
  /// <summary>
  /// Nested identity and identifier messages are written only when non-null, and both are null
  /// after reading if the peer omitted them.
  /// </summary>
  [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"CallerIdentity", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue(null)]
  public CallerIdentity CallerIdentity
  {
    get { return _CallerIdentity; }
    set { _CallerIdentity = value; }
  }
  private ReqIdentifier _ReqIdentifier = null;
  [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ReqIdentifier", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue(null)]
  public ReqIdentifier ReqIdentifier
  {
    get { return _ReqIdentifier; }
    set { _ReqIdentifier = value; }
  }
  private string _appContext = "";
  [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"appContext", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue("")]
  public string appContext
  {
    get { return _appContext; }
    set { _appContext = value; }
  }
  private global::ProtoBuf.IExtension extensionObject;
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Soap11Fault and Soap12Fault have the same shape, a single nested surrogate holding XML text;
/// only their slot in BaseInternalError (10 or 11) tells them apart.
/// </summary>
[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Soap11Fault")]
internal class Soap11Fault : global::ProtoBuf.IExtensible
{
  /// <summary>
  /// A null Any means no XML was captured. A set Any with an empty XmlString still writes a
  /// present, zero-length field.
  /// </summary>
  private XmlElementSurrogate_ProtoBufObjectDescription _Any = null;
  [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Any", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue(null)]
  public XmlElementSurrogate_ProtoBufObjectDescription Any
  {
    get { return _Any; }
    set { _Any = value; }
  }
  private global::ProtoBuf.IExtension extensionObject;
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Soap12Fault")]
internal class Soap12Fault : global::ProtoBuf.IExtensible
{
  private XmlElementSurrogate_ProtoBufObjectDescription _Any = null;
  [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Any", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue(null)]
  public XmlElementSurrogate_ProtoBufObjectDescription Any
  {
    get { return _Any; }
    set { _Any = value; }
  }
  private global::ProtoBuf.IExtension extensionObject;
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Same shape and encoding as ApplicationError and HttpError; the slot it fills in
/// BaseInternalError is what identifies it.
/// </summary>
[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SystemError")]
internal class SystemError : global::ProtoBuf.IExtensible
{
  private uint _nativeCode = default(uint);
  [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"nativeCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
  [global::System.ComponentModel.DefaultValue(default(uint))]
  public uint nativeCode
  {
    get { return _nativeCode; }
    set { _nativeCode = value; }
  }
  private global::ProtoBuf.IExtension extensionObject;
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Adds a destination string as field 2 to the shared nativeCode field; the two are independent,
/// and either may be absent.
/// </summary>
[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TcpError")]
internal class TcpError : global::ProtoBuf.IExtensible
{
  private uint _nativeCode = default(uint);
  [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"nativeCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
  [global::System.ComponentModel.DefaultValue(default(uint))]
  public uint nativeCode
  {
    get { return _nativeCode; }
    set { _nativeCode = value; }
  }

  /// <summary>
  /// An empty or null destination is not written and comes back as "".
  /// </summary>
  private string _destination = "";
[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"destination", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue("")]
  public string destination
  {
    get { return _destination; }
    set { _destination = value; }
  }
  private global::ProtoBuf.IExtension extensionObject;
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Has no declared fields, like ExtendedErrInfo. Its only signal is presence: a non-null instance
/// in BaseInternalError slot 9 is written as an empty field and read back as non-null.
/// </summary>
[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UnexpectedError")]
internal class UnexpectedError : global::ProtoBuf.IExtensible
{
  private global::ProtoBuf.IExtension extensionObject;
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Carries XML markup as a plain string, which protobuf-net writes as UTF-8 text. Nothing here
/// parses or validates it, so malformed XML round-trips unchanged.
/// </summary>
[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"XmlElementSurrogate_ProtoBufObjectDescription")]
internal class XmlElementSurrogate_ProtoBufObjectDescription : global::ProtoBuf.IExtensible
{
  private string _XmlString = "";
  [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"XmlString", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue("")]
  public string XmlString
  {
    get { return _XmlString; }
    set { _XmlString = value; }
  }
  private global::ProtoBuf.IExtension extensionObject;
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Has no declared fields; as with UnexpectedError, a non-null reference in slot 8 is the only
/// information it carries, apart from any undeclared fields it stores.
/// </summary>
[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"XmlParserError")]
internal class XmlParserError : global::ProtoBuf.IExtensible
{
  private global::ProtoBuf.IExtension extensionObject;
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Holds a repeated v list and a dummy flag. With no items and dummy false, a row encodes to zero
/// bytes; setting dummy true writes two bytes, the key for field 2 followed by 1, which gives the
/// row a non-empty encoding.
/// </summary>
[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"row")]
internal class row : global::ProtoBuf.IExtensible
{
  /// <summary>
  /// A readonly list like the others: decoded items are appended to this instance, and each element
  /// is written as a separate tag-1 record in list order.
  /// </summary>
  private readonly global::System.Collections.Generic.List<value> _v = new global::System.Collections.Generic.List<value>();
  [global::ProtoBuf.ProtoMember(1, Name=@"v", DataFormat = global::ProtoBuf.DataFormat.Default)]
  public global::System.Collections.Generic.List<value> v
  {
    get { return _v; }
  }

  private bool _dummy = false;
/// <summary>
/// Default format for a bool is a one-byte varint; false matches the DefaultValue and is skipped,
/// so a reader sees false whether or not the field was sent.
/// </summary>
[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"dummy", DataFormat = global::ProtoBuf.DataFormat.Default)]
  [global::System.ComponentModel.DefaultValue(false)]
  public bool dummy
  {
    get { return _dummy; }
    set { _dummy = value; }
  }
  private global::ProtoBuf.IExtension extensionObject;
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

}
