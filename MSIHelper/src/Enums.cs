/*
 * Declares the constants this wrapper passes to and reads from Windows Installer calls: logging
 * modes and attributes, uninstall and install-point modes, feature attributes, dialog control IDs
 * and advertise flags. Several members carry Description attributes. Reflection can read their
 * text in the same way View.GetError reads the Description of its result.
 */
using System;
using System.ComponentModel;

namespace MSIHelper
{
    /// <summary>
    /// Each mode is the bit 1 &lt;&lt; (message type &gt;&gt; 24), so modes can be OR-ed into a mask. For
    /// example, ERROR | WARNING = 2 | 4 = 6. The log-only modes PROPERTYDUMP, VERBOSE and
    /// EXTRADEBUG share the bits of PROGRESS, INITIALIZE and TERMINATE.
    /// </summary>
    public enum INSTALLLOGMODE
    {
        INSTALLLOGMODE_FATALEXIT = 1,
        INSTALLLOGMODE_ERROR = 2,
        INSTALLLOGMODE_WARNING = 4,
        INSTALLLOGMODE_USER = 8,
        INSTALLLOGMODE_INFO = 16,
        INSTALLLOGMODE_FILESINUSE = 32,
        INSTALLLOGMODE_RESOLVESOURCE = 64,
        INSTALLLOGMODE_OUTOFDISKSPACE = 128,
        INSTALLLOGMODE_ACTIONSTART = 256,
        INSTALLLOGMODE_ACTIONDATA = 512,
        INSTALLLOGMODE_COMMONDATA = 2048,
        /// <summary>
        /// PROPERTYDUMP equals PROGRESS, VERBOSE equals INITIALIZE and EXTRADEBUG equals TERMINATE.
        /// Enum.ToString on 1024, 4096 or 8192 may therefore return either name of the pair.
        /// </summary>
        INSTALLLOGMODE_PROPERTYDUMP = 1024,
        INSTALLLOGMODE_VERBOSE = 4096,
        INSTALLLOGMODE_EXTRADEBUG = 8192,
        INSTALLLOGMODE_PROGRESS = 1024,
        INSTALLLOGMODE_INITIALIZE = 4096,
        INSTALLLOGMODE_TERMINATE = 8192,
        /// <summary>
        /// SHOWDIALOG is bit 14, so OR-ing every distinct mode gives 1 + 2 + ... + 16384 = 32767.
        /// </summary>
        INSTALLLOGMODE_SHOWDIALOG = 16384
    }

    /// <summary>
    /// The two bits combine: APPEND | FLUSHEACHLINE = 3 asks for both.
    /// </summary>
    [Flags]
    public enum INSTALLLOGATTRIBUTES
    {
        INSTALLLOGATTRIBUTES_APPEND = 0x1,
        INSTALLLOGATTRIBUTES_FLUSHEACHLINE = 0x2
    }

    /// <summary>
    /// Values run from -3 up to 0, and each member carries a Description attribute.
    /// </summary>
    public enum INSTALLMODE
    {
        [Description("The product will be removed whether the product is not registered in order to attempt its removal.")]
        INSTALLMODE_NOSOURCERESOLUTION = -3,

        [Description("The product will not be removed when the product is being uninstalled because the product is corrupt because it is not registered.")]
        INSTALLMODE_NODETECTION = -2,

        [Description("The product will be removed when it is currently installed and registered.")]
        INSTALLMODE_EXISTING = -1,

        [Description("This value is reserved and should not be specified for the INSTALLPROPERTY_REMOVE property.")]
        INSTALLMODE_DEFAULT = 0
    }

    public enum INSTALLTYPE
    {
        [Description("An empty network share")]
        INSTALLTYPE_DEFAULT = 0,

        [Description("A network install point containing administrative image(s)")]
        INSTALLTYPE_NETWORK_IMAGE = 1,

        [Description("An install point containing sharable code or file component(s)")]
        INSTALLTYPE_SINGLE_INSTANCE = 2
    }

    /// <summary>
    /// These are powers of two that combine, for example FAVORLOCAL | FOLLOWPARENT = 1 | 4 = 5.
    /// </summary>
    [Flags]
    public enum INSTALLFEATUREATTRIBUTE
    {
        INSTALLFEATUREATTRIBUTE_FAVORLOCAL = 1,
        INSTALLFEATUREATTRIBUTE_FAVORSOURCE = 2,
        INSTALLFEATUREATTRIBUTE_FOLLOWPARENT = 4,
        INSTALLFEATUREATTRIBUTE_FAVORADVERTISE = 8,
        INSTALLFEATUREATTRIBUTE_DISALLOWADVERTISE = 0x10,
        INSTALLFEATUREATTRIBUTE_NOUNSUPPORTEDADVERTISE = 0x20
    }

    /// <summary>
    /// Data is a reference array. A default FileHash has Data null, and copies of the struct share
    /// one array.
    /// </summary>
    public struct FileHash
    {
        public uint[] Data;
    }

    /// <summary>
    /// These values match the Win32 dialog result IDs, from IDOK = 1 through IDCONTINUE = 11.
    /// </summary>
    public enum CONTROL_ID
    {
        CONTROL_ID_OK = 1,
        CONTROL_ID_CANCEL = 2,
        CONTROL_ID_ABORT = 3,
        CONTROL_ID_RETRY = 4,
        CONTROL_ID_IGNORE = 5,
        CONTROL_ID_YES = 6,
        CONTROL_ID_NO = 7,
        CONTROL_ID_CLOSE = 8,
        CONTROL_ID_HELP = 9,
        CONTROL_ID_TRYAGAIN = 10,
        CONTROL_ID_CONTINUE = 11
    }

    /// <summary>
    /// MACHINEASSIGN is 0, so it stands for the USERASSIGN bit being clear. HasFlag(MACHINEASSIGN)
    /// is true for every value.
    /// </summary>
    [Flags]
    public enum ADVERTISEFLAGS
    {
        ADVERTISEFLAGS_MACHINEASSIGN = 0,
        ADVERTISEFLAGS_USERASSIGN = 1
    }
}
