/*
 * Mirrors Windows Installer constants as typed .NET enums, numbered as the native constants, so
 * interop code can pass and read them without bare integers. Beside the enums it declares a
 * callback signature for external UI messages, a fixed-layout file hash struct, and query
 * templates for the installer database that are filled with string.Format. The types share no
 * state and need no call order. The enums marked Flags are meant to be combined with OR, while the
 * others hold one value at a time.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.ComponentModel;


namespace MSIHelper
{
    #region Enums

    /// <summary>
    /// Summary information property IDs. The numbering skips 0xa and 0x11, so casting either of
    /// those integers gives a value with no named member.
    /// </summary>
    public enum PID
	{
		PID_CODEPAGE = 0x1,
		PID_TITLE = 0x2,
		PID_SUBJECT = 0x3,
		PID_AUTHOR = 0x4,
		PID_KEYWORDS = 0x5,
		PID_COMMENTS = 0x6,
		PID_TEMPLATE = 0x7,
		PID_LASTAUTHOR = 0x8,
		PID_REVNUMBER = 0x9,
		PID_LASTPRINTED = 0xb,
		PID_CREATE_DTM = 0xc,
		PID_LASTSAVE_DTM = 0xd,
		PID_PAGECOUNT = 0xe,
		PID_WORDCOUNT = 0xf,
		PID_CHARCOUNT = 0x10,
		PID_APPNAME = 0x12,
		PID_SECURITY = 0x13,
	}


	[Flags]
	public enum SCRIPTFLAGS
	{
		SCRIPTFLAGS_CACHEINFO = 0x00000001,
		SCRIPTFLAGS_SHORTCUTS = 0x00000004,  // Create/Remove shortcuts.
		SCRIPTFLAGS_MACHINEASSIGN = 0x00000008,
		SCRIPTFLAGS_REGDATA_CNFGINFO = 0x00000020,  // Write/Remove Software Registry.
		SCRIPTFLAGS_VALIDATE_TRANSFORMS_LIST = 0x00000040,
		SCRIPTFLAGS_REGDATA_CLASSINFO = 0x00000080,  // Does the install register Classes.
		SCRIPTFLAGS_REGDATA_EXTENSIONINFO = 0x00000100,  // Does the install register Extensions/ProgIds/Verbs.
		/// <summary>
		/// 0x180 is 0x80 | 0x100, so this is not a bit of its own:
		/// HasFlag(SCRIPTFLAGS_REGDATA_APPINFO) is true only when both CLASSINFO and EXTENSIONINFO
		/// are set.
		/// </summary>
		SCRIPTFLAGS_REGDATA_APPINFO = 0x00000180,  // Does the install register AppId-based data.
		/// <summary>
		/// 0x1a0 is 0x20 | 0x80 | 0x100, the union of CNFGINFO, CLASSINFO and EXTENSIONINFO.
		/// HasFlag with this value needs all three bits, while (value &amp; SCRIPTFLAGS_REGDATA) !=
		/// 0 is true if any one of them is set.
		/// </summary>
		SCRIPTFLAGS_REGDATA = 0x000001a0,  // Does the install have any regdata info.
	}

	[Flags]
	public enum SOURCETYPE
	{
		/// <summary>
		/// A zero flag: HasFlag(SOURCETYPE_NONE) is true for every value, so test for it by
		/// equality instead.
		/// </summary>
		SOURCETYPE_NONE = 0,
		SOURCETYPE_SHORTFILENAMES = 1,
		SOURCETYPE_COMPRESSED = 2,
		SOURCETYPE_ADMINIMAGE = 4,
	}

	public enum MSIOPENPACKAGEFLAGS
	{
		MSIOPENPACKAGEFLAGS_DEFAULT = 0,
		MSIOPENPACKAGEFLAGS_IGNOREMACHINESTATE = 1,
	}

    public enum MSICOSTTREE
	{
		MSICOSTTREE_SELFONLY = 0,
		MSICOSTTREE_CHILDREN = 1,
		MSICOSTTREE_PARENTS = 2,
		MSICOSTTREE_RESERVED = 3,
	}

    /// <summary>
    /// Only the 0x10 and 0x20 members are separate bits. The values 0 to 5 are a run of modes, so
    /// OR-ing two of them lands on another mode; for example, TRANSACT | DIRECT gives 3, the CREATE
    /// value.
    /// </summary>
    [Flags]
    public enum MSIDBOPEN
	{
		MSIDBOPEN_READONLY = 0,
        MSIDBOPEN_TRANSACT = 1,
        MSIDBOPEN_DIRECT = 2,
        MSIDBOPEN_CREATE = 3,
        MSIDBOPEN_CREATEDIRECT = 4,
        MSIDBOPEN_LISTSCRIPT = 5,
        MSIDBOPEN_PATCHFILEW = 0x10,
        MSIDBOPEN_PATCHFILEA = 0x20,
	}

    public enum MSIMODIFY
	{
		MSIMODIFY_SEEK = -1,
		MSIMODIFY_REFRESH = 0,
		MSIMODIFY_INSERT = 1,
		MSIMODIFY_UPDATE = 2,
		MSIMODIFY_ASSIGN = 3,
		MSIMODIFY_REPLACE = 4,
		MSIMODIFY_MERGE = 5,
		MSIMODIFY_DELETE = 6,
		MSIMODIFY_INSERT_TEMPORARY = 7,
		MSIMODIFY_VALIDATE = 8,
		MSIMODIFY_VALIDATE_NEW = 9,
		MSIMODIFY_VALIDATE_FIELD = 10,
		MSIMODIFY_VALIDATE_DELETE = 11,
    }

    /// <summary>
    /// Each member carries its meaning in a DescriptionAttribute, which can be read through
    /// reflection on the enum field. Per those texts, the negative values describe the call result,
    /// and zero and above describe a column validation outcome.
    /// </summary>
    public enum MSIDBERROR
	{
		[Description("An argument was invalid.")]
		MSIDBERROR_INVALIDARG = -3,
		[Description("The buffer was too small to receive data.")]
		MSIDBERROR_MOREDATA = -2,
		[Description("The function failed.")]
		MSIDBERROR_FUNCTIONERROR = -1,
		[Description("The function completed successfully with no errors.")]
		MSIDBERROR_NOERROR = 0,
		[Description("The new record duplicates primary keys of the existing record in a table.")]
		MSIDBERROR_DUPLICATEKEY = 1,
		[Description("There are no null values allowed; or the column is about to be deleted, but is referenced by another row.")]
		MSIDBERROR_REQUIRED = 2,
		[Description("The corresponding record in a foreign table was not found.")]
		MSIDBERROR_BADLINK = 3,
		[Description("The data is greater than the maximum value allowed.")]
		MSIDBERROR_OVERFLOW = 4,
		[Description("The data is less than the minimum value allowed.")]
		MSIDBERROR_UNDERFLOW = 5,
		[Description("The data is not a member of the values permitted in the set.")]
		MSIDBERROR_NOTINSET = 6,
		[Description("An invalid version string was supplied.")]
		MSIDBERROR_BADVERSION = 7,
		[Description("The case was invalid. The case must be all uppercase or all lowercase.")]
		MSIDBERROR_BADCASE = 8,
		[Description("An invalid GUID was supplied.")]
		MSIDBERROR_BADGUID = 9,
		[Description("An invalid wildcard file name was supplied, or the use of wildcards was invalid.")]
		MSIDBERROR_BADWILDCARD = 10,
		[Description("An invalid identifier was supplied.")]
		MSIDBERROR_BADIDENTIFIER = 11,
		[Description("Invalid language IDs were supplied.")]
		MSIDBERROR_BADLANGUAGE = 12,
		[Description("An invalid file name was supplied.")]
		MSIDBERROR_BADFILENAME = 13,
		[Description("An invalid path was supplied.")]
		MSIDBERROR_BADPATH = 14,
		[Description("An invalid conditional statement was supplied.")]
		MSIDBERROR_BADCONDITION = 15,
		[Description("An invalid format string was supplied.")]
		MSIDBERROR_BADFORMATTED = 16,
		[Description("An invalid template string was supplied.")]
		MSIDBERROR_BADTEMPLATE = 17,
		[Description("An invalid string was supplied in the DefaultDir column of the Directory table.")]
		MSIDBERROR_BADDEFAULTDIR = 18,
		[Description("An invalid registry path string was supplied.")]
		MSIDBERROR_BADREGPATH = 19,
		[Description("An invalid string was supplied in the CustomSource column of the CustomAction table.")]
		MSIDBERROR_BADCUSTOMSOURCE = 20,
		[Description("An invalid property string was supplied.")]
		MSIDBERROR_BADPROPERTY = 21,
		[Description("The _Validation table is missing a reference to a column.")]
		MSIDBERROR_MISSINGDATA = 22,
		[Description("The category column of the _Validation table for the column is invalid.")]
		MSIDBERROR_BADCATEGORY = 23,
		[Description("The table in the Keytable column of the _Validation table was not found or loaded.")]
		MSIDBERROR_BADKEYTABLE = 24,
		[Description("The value in the MaxValue column of the _Validation table is less than the value in the MinValue column.")]
		MSIDBERROR_BADMAXMINVALUES = 25,
		[Description("An invalid cabinet name was supplied.")]
		MSIDBERROR_BADCABINET = 26,
		[Description("An invalid shortcut target name was supplied.")]
		MSIDBERROR_BADSHORTCUT = 27,
		[Description("The string is too long for the length specified by the column definition.")]
		MSIDBERROR_STRINGOVERFLOW = 28,
		[Description("An invalid localization attribute was supplied. (Primary keys cannot be localized.)")]
		MSIDBERROR_BADLOCALIZEATTRIB = 29,
	}

    public enum MSIDBSTATE
    {
        /// <summary>
        /// ERROR (-1) is the failure result; 0 and 1 tell whether the open database is read-only or
        /// writable.
        /// </summary>
        MSIDBSTATE_ERROR = -1,
        MSIDBSTATE_READ = 0,
        MSIDBSTATE_WRITE = 1,
    }

    public enum MSIINSTALLSTATE
	{
		MSIINSTALLSTATE_NOTUSED = -7,            // component disabled
		MSIINSTALLSTATE_BADCONFIG = -6,          // configuration data corrupt
		MSIINSTALLSTATE_INCOMPLETE = -5,         // installation suspended or in progress
		MSIINSTALLSTATE_SOURCEABSENT = -4,       // run from source, source is unavailable
		MSIINSTALLSTATE_MOREDATA = -3,           // return buffer overflow
		MSIINSTALLSTATE_INVALIDARG = -2,         // invalid function argument
		MSIINSTALLSTATE_UNKNOWN = -1,            // unrecognized product or feature
		MSIINSTALLSTATE_BROKEN = 0,              // broken
		MSIINSTALLSTATE_ADVERTISED = 1,          // advertised feature
		/// <summary>
		/// ADVERTISED and REMOVED share the value 1. A switch cannot list both as case labels, and
		/// converting 1 to a name may yield either one.
		/// </summary>
		MSIINSTALLSTATE_REMOVED = 1,             // component being removed (action state, not settable)
		MSIINSTALLSTATE_ABSENT = 2,              // uninstalled (or action state absent but clients remain)
		MSIINSTALLSTATE_LOCAL = 3,               // installed on local drive
		MSIINSTALLSTATE_SOURCE = 4,              // run from source, CD or net
		MSIINSTALLSTATE_DEFAULT = 5,             // use default, local or source
	}
    #endregion


	// Callback used with MsiSetExternalUI
	public delegate int UIHandlerDelegate(
		IntPtr context,
        int messageType,
        [MarshalAs(UnmanagedType.LPWStr)] string message
		);

    /// <summary>
    /// Field order and count are the native layout: five uints, 20 bytes, the size first. The
    /// Windows Installer hash call expects dwFileHashInfoSize to hold that size before the call.
    /// </summary>
    internal struct MSIFILEHASHINFO
    {
        public uint dwFileHashInfoSize;
        /// <summary>
        /// These four words receive the file hash, 128 bits in total, in the order the native call
        /// fills them.
        /// </summary>
        public uint dwData1;
        public uint dwData2;
        public uint dwData3;
        public uint dwData4;
    }

    public static class MSIQuery
    {
        /// <summary>
        /// Template for string.Format. The table name is wrapped in backticks, so {0} must be the
        /// bare name, for example "File" gives DROP Table `File`.
        /// </summary>
        public const string DELETE_TABLE = @"DROP Table `{0}`";
        /// <summary>
        /// _Tables is the database's catalog of tables; each fetched record holds a single field,
        /// the table name.
        /// </summary>
        public const string GET_TABLES = @"SELECT Name FROM _Tables";
        /// <summary>
        /// Here {0} is compared as a string value, hence single quotes rather than backticks around
        /// it; each record returns a column name and its table.
        /// </summary>
        public const string GET_COLUMNS = @"SELECT `Name`, `Table` FROM _Columns WHERE `Table` = '{0}'";
        /// <summary>
        /// No quoting is added, so the caller passes ready-made text. For example,
        /// Format(GET_COLUMNS_FROM_TABLE, "`File`, `Sequence`", "`File`") gives SELECT `File`,
        /// `Sequence` FROM `File`.
        /// </summary>
        public const string GET_COLUMNS_FROM_TABLE = "SELECT {0} FROM {1}";
    }
}
