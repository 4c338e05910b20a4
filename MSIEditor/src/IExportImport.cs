namespace MSIEditor
{
    /// <summary>
    /// The table and tool commands on the active window.
    /// </summary>
    public interface IExportImport
    {
        bool CanEditTable { get; }
        bool CanDeleteTable { get; }
        void EditTable();
        void DeleteTable();
        void ShowSummary();
        void ShowDialogForm();
        void ICECheck();
        void Import();
        void Export();
    }
}
