namespace MSIEditor
{
    /// <summary>
    /// The Edit menu's commands on the active window.
    /// </summary>
    public interface IEditHelper
    {
        bool CanCut { get; }
        bool CanCopy { get; }
        bool CanPaste { get; }
        bool CanDelete { get; }
        void Copy();
        void Cut();
        void Paste();
        void Delete();
    }
}
