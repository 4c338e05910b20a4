/*
 * Four outcomes, false, true, none and error, as fixed integer codes.
 */
namespace MSIHelper
{
    public enum MSICONDITION : int
    {
        MSICONDITION_FALSE = 0,
        MSICONDITION_TRUE = 1,
        MSICONDITION_NONE = 2,
        MSICONDITION_ERROR = 3
    }
}
