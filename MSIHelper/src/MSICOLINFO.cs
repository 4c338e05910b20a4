namespace MSIHelper
{
    /// <summary>
    /// Selects whether MsiViewGetColumnInfo returns column names or column definitions.
    /// </summary>
    public enum MSICOLINFO : int
    {
        // return column names
        MSICOLINFO_NAMES = 0,

        // return column definitions 
        MSICOLINFO_TYPES = 1
    }

}
