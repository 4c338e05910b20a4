namespace MSIHelper
{
    /// <summary>
    /// Win32 results of the msi.dll calls that the wrappers tell apart.
    /// </summary>
    public enum MSIERROR : uint
    {
        ERROR_SUCCESS = 0,
        ERROR_NO_MORE_ITEMS = 259
    }
}
