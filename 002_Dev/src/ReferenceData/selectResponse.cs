/*
 * Declares protobuf-net message contracts for reference-data replies: a select response with
 * repeated rows and faults plus integer and string metadata, a snapshot fault carrying tokens, a
 * cell value, and a histogram response. Protobuf-net fills these classes from the wire using the
 * ProtoMember tag numbers. Property names and declaration order play no part in which wire field
 * fills which property. Every class keeps undeclared wire fields in an extension object, so those
 * fields survive a read and rewrite.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData {
    
    /// <summary>
    /// Tags 1 and 2 are repeated message fields. Tags 3 to 11 are optional scalars whose
    /// DefaultValue equals the field initializer, so a value equal to that default is left off the
    /// wire and an absent field reads back as the same default, e.g. rows of 0 is not written and
    /// reads back as 0.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="selectResponse")]
    internal class selectResponse : global::ProtoBuf.IExtensible {
        /// <summary>
        /// The list is created once and exposed without a setter, so protobuf-net adds each decoded
        /// row to this existing instance; it is never null and a reply with no rows yields an empty
        /// list.
        /// </summary>
        private readonly List<row> _r = new List<row>();
        [ProtoMember(1, Name="r", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<row> r {
            get { return this._r; }
        }
        
        /// <summary>
        /// Faults travel in the same message as rows, so a single reply can carry both, and looking
        /// only at r does not reveal whether faults were returned.
        /// </summary>
        private readonly List<BaseFault> _fault = new List<BaseFault>();
        [ProtoMember(2, Name="fault", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<BaseFault> fault {
            get { return this._fault; }
        }

        private int _rows;
        /// <summary>
        /// TwosComplement is plain varint encoding: a small non-negative count such as 5 takes one
        /// byte, while a negative int is sign-extended and takes ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired =false, Name="rows", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int rows {
            get { return this._rows; }
            set { this._rows = value; }
        }

        private int _cols;
        [global::ProtoBuf.ProtoMember(4, IsRequired =false, Name="cols", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int cols {
            get { return this._cols; }
            set { this._cols = value; }
        }

        /// <summary>
        /// String members start as "" rather than null, matching their "" DefaultValue, so an
        /// absent field reads as "" and an empty string is never written.
        /// </summary>
        private string _ff = "";
        [global::ProtoBuf.ProtoMember(5, IsRequired =false, Name="ff", DataFormat=global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ff {
            get { return this._ff; }
            set { this._ff = value; }
        }

        private string _offset = "";
        [global::ProtoBuf.ProtoMember(6, IsRequired =false, Name="offset", DataFormat=global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string offset {
            get { return this._offset; }
            set { this._offset = value; }
        }

        /// <summary>
        /// Unlike the other scalars this member has no initializer and a null default, so it stays
        /// null when the field is absent and must be checked before use.
        /// </summary>
        private ProtoDateTime _cachets;
        [global::ProtoBuf.ProtoMember(7, IsRequired =false, Name="cachets", DataFormat=global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public ProtoDateTime cachets {
            get { return this._cachets; }
            set { this._cachets = value; }
        }

        private string _currentlang = "";
        [global::ProtoBuf.ProtoMember(8, IsRequired =false, Name="currentlang", DataFormat=global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string currentlang {
            get { return this._currentlang; }
            set { this._currentlang = value; }
        }

        private int _records;
        [global::ProtoBuf.ProtoMember(9, IsRequired =false, Name="records", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int records {
            get { return this._records; }
            set { this._records = value; }
        }
        private int _startRecord;
        [global::ProtoBuf.ProtoMember(10, IsRequired =false, Name="startRecord", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int startRecord {
            get { return this._startRecord; }
            set { this._startRecord = value; }
        }

        /// <summary>
        /// This member is carried as a string, not an int, so any numeric use needs parsing and an
        /// absent value reads as "".
        /// </summary>
        private string _screenCount = "";
        [global::ProtoBuf.ProtoMember(11, IsRequired =false, Name="screenCount", DataFormat=global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string screenCount {
            get { return this._screenCount; }
            set { this._screenCount = value; }
        }
        /// <summary>
        /// Holds fields arriving with tags this contract does not declare; GetExtensionObject
        /// creates the store lazily only when createIfMissing is true, and protobuf-net writes the
        /// stored fields back on serialization.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Declaration order differs from tag order here: snsCode is tag 1 and snsID is tag 2, and only
    /// the tag numbers matter when reading or writing, so members can be reordered but tags must
    /// not change.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="snapshotFault")]
    internal class snapshotFault : global::ProtoBuf.IExtensible {
        private string _snsID = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "snsID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string snsID {
            get { return this._snsID; }
            set { this._snsID = value; }
        }

        private int _snsCode;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="snsCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int snsCode {
            get { return this._snsCode; }
            set { this._snsCode = value; }
        }
        
        /// <summary>
        /// Tag 3 is a repeated field of token messages; the get-only list receives them in wire
        /// order and is empty rather than null when none arrive.
        /// </summary>
        private readonly List<token> _token = new List<token>();
        [global::ProtoBuf.ProtoMember(3, Name = "token", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<token> token {
            get { return this._token; }
        }
        
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Value is declared first but uses tag 3, after position (1) and length (2); keep these
    /// numbers unchanged when renaming or moving members.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="token")]
    internal class token : global::ProtoBuf.IExtensible {
        private string _Value = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = "Value", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Value {
            get { return this._Value; }
            set { this._Value = value; }
        }

        private int _position;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="position", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int position {
            get { return this._position; }
            set { this._position = value; }
        }

        private int _length;
        [global::ProtoBuf.ProtoMember(2, IsRequired =false, Name="length", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int length {
            get { return this._length; }
            set { this._length = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Value here is tag 1, whereas in token it is tag 3, so the two classes share a property name
    /// but not a field number and their encodings are not interchangeable.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="value")]
    internal class value : global::ProtoBuf.IExtensible {
        private string _Value = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "Value", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Value {
            get { return this._Value; }
            set { this._Value = value; }
        }

        /// <summary>
        /// The enum starts at valueType.s in both the initializer and DefaultValue, so that member
        /// is omitted on write and restored on read; if only one of the two were changed, an absent
        /// field would read back as a member other than the one that was written.
        /// </summary>
        private valueType _t = valueType.s;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "t", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((valueType)valueType.s)]
        public valueType t {
            get { return this._t; }
            set { this._t = value; }
        }

        private bool _h;
        /// <summary>
        /// The DefaultValue is given as a type plus the string "false", which converts to false, so
        /// only true is ever written to the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = "h", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(typeof(bool), "false")]
        public bool h {
            get { return this._h; }
            set { this._h = value; }
        }

        private string _i = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = "i", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string i {
            get { return this._i; }
            set { this._i = value; }
        }

        private string _c = "";
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = "c", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string c {
            get { return this._c; }
            set { this._c = value; }
        }
        
        private string _p = "";
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name= "p", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string p {
            get { return this._p; }
            set { this._p = value; }
        }

        private string _r = "";
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = "r", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string r {
            get { return this._r; }
            set { this._r = value; }
        }

        /// <summary>
        /// At 0 this int is omitted; any other value, including a negative one, is written as a
        /// varint.
        /// </summary>
        private int _f;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = "f", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)0)]
        public int f {
            get { return this._f; }
            set { this._f = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Carries its whole payload in the single string v at tag 1, with faults at tag 2 as in
    /// selectResponse.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="histogramResponse")]
    internal class histogramResponse : global::ProtoBuf.IExtensible {
        private string _v = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="v", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string v {
            get { return this._v; }
            set { this._v = value; }
        }
        
        private readonly List<BaseFault> _fault = new List<BaseFault>();
        [global::ProtoBuf.ProtoMember(2, Name = "fault", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<BaseFault> fault {
            get { return this._fault; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
