/*
 * Declares managed entry points for functions exported by the Windows Installer library msi.dll,
 * covering database and view queries, records, summary information, install sessions and
 * installed-product management. Most declarations return the raw native result as uint, usually a
 * Win32 error code, so callers compare it against values such as zero for success themselves.
 * Native objects come back as IntPtr handles that the caller owns and must release through
 * MsiCloseHandle. A typical query runs MsiOpenDatabase, MsiDatabaseOpenView, MsiViewExecute, then
 * MsiViewFetch repeatedly, and finishes with MsiViewClose and MsiCloseHandle on each handle, with
 * the record functions reading fields in between.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace MSIHelper
{
	/// <summary>
	/// Holds no fields or state, only static extern bindings marked internal, so only code in this
	/// assembly can call them. Most use CharSet.Auto, which on current Windows marshals strings as
	/// UTF-16 and binds to the W-suffixed exports.
	/// </summary>
	public static class MSI
	{
		#region Native

		/// <summary>
		/// Releases any handle obtained from the bindings here, whether database, view, record,
		/// summary information or session. Handles are plain IntPtr values with no finalizer, so
		/// nothing releases them automatically.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiCloseHandle")]
		internal static extern uint MsiCloseHandle(IntPtr handle);

		/// <summary>
		/// Creates a record with fields 1 through count plus field 0, which Windows Installer uses
		/// as a format template; a zero return means no record was made.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiCreateRecord")]
		internal static extern IntPtr MsiCreateRecord(int count);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiRecordGetFieldCount")]
		internal static extern uint MsiRecordGetFieldCount(IntPtr record);

		/// <summary>
		/// A null field yields int.MinValue rather than an error code, so callers test for that
		/// value or call MsiRecordIsNull first.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiRecordGetInteger")]
		internal static extern int MsiRecordGetInteger(IntPtr record, uint field);

		/// <summary>
		/// count is in characters: pass the StringBuilder capacity, and when the buffer is too
		/// small the call returns ERROR_MORE_DATA and writes the needed length without the
		/// terminator. For a field holding "abc", a first call with count 0 sets count to 3, so the
		/// retry needs a capacity of 4.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiRecordGetString")]
		internal static extern uint MsiRecordGetString(IntPtr record, uint field, StringBuilder data, ref uint count);

		/// <summary>
		/// Returns characters for a string field, bytes for a stream field and the size of an int
		/// for an integer field, which lets a caller size the buffer before MsiRecordGetString or
		/// MsiRecordReadStream.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiRecordDataSize")]
		internal static extern uint MsiRecordDataSize(IntPtr record, uint field);

		/// <summary>
		/// Ends the fetch sequence and frees the result set so the view can be executed again; the
		/// view handle itself still needs MsiCloseHandle.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiViewClose")]
		internal static extern uint MsiViewClose(IntPtr view);

		/// <summary>
		/// Called repeatedly after MsiViewExecute; each success yields a new record handle to
		/// close, and ERROR_NO_MORE_ITEMS marks the end of the rows rather than a failure.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiViewFetch")]
		internal static extern uint MsiViewFetch(IntPtr view, out IntPtr record);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiViewModify")]
		internal static extern uint MsiViewModify(IntPtr view, MSIMODIFY modifyMode, IntPtr record);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiViewGetError")]
		internal static extern MSIDBERROR MsiViewGetError(IntPtr view, StringBuilder columnNames, ref uint columnNamesSize);

		/// <summary>
		/// The query is Windows Installer SQL and may contain ? markers, which are filled in order
		/// from the fields of the record later given to MsiViewExecute.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiDatabaseOpenView")]
		internal static extern uint MsiDatabaseOpenView(IntPtr database, string query, out IntPtr view);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiOpenPackageEx")]
		internal static extern uint MsiOpenPackageEx(string package, int options, out IntPtr product);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiOpenPackage")]
		internal static extern uint MsiOpenPackage(string package, out IntPtr product);

		/// <summary>
		/// Must follow MsiDatabaseOpenView and come before any fetch; pass IntPtr.Zero as record
		/// when the query has no ? markers.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiViewExecute")]
		internal static extern uint MsiViewExecute(IntPtr view, IntPtr record);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiRecordSetInteger")]
		internal static extern uint MsiRecordSetInteger(IntPtr record, uint field, int data);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiRecordSetString")]
		internal static extern uint MsiRecordSetString(IntPtr record, uint field, string data);

		/// <summary>
		/// Copies the file at path into the stream field; a null path resets an existing stream
		/// field to its start instead of loading a file.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiRecordSetStream")]
		internal static extern uint MsiRecordSetStream(IntPtr record, uint field, string path);

		/// <summary>
		/// Reads sequentially: bufferLength goes in as the buffer size in bytes and comes back as
		/// the count read, so a loop stops when it returns 0; a null buffer instead reports the
		/// bytes still left.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiRecordReadStream")]
		internal static extern uint MsiRecordReadStream(IntPtr record, uint field, byte[] buffer, ref int bufferLength);

		/// <summary>
		/// Returns nonzero when the field holds no value, zero otherwise.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiRecordIsNull")]
		internal static extern int MsiRecordIsNull(IntPtr record, uint field);

		/// <summary>
		/// Sets every field, field 0 included, to null while keeping the handle, so one record can
		/// be reused across MsiViewExecute calls.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiRecordClearData")]
		internal static extern uint MsiRecordClearData(IntPtr record);

		/// <summary>
		/// Returns a record describing the most recent error, or zero when there is none; a
		/// returned record must be closed like any other.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetLastErrorRecord")]
		internal static extern IntPtr MsiGetLastErrorRecord();

		/// <summary>
		/// Expands the template in field 0 using the other fields; session may be IntPtr.Zero, and
		/// size follows the character-count retry convention of MsiRecordGetString.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiFormatRecord")]
		internal static extern uint MsiFormatRecord(IntPtr session, IntPtr record, StringBuilder text, ref int size);

		/// <summary>
		/// The uint result takes the values of MSICONDITION, so casting it gives false, true, none
		/// for an empty condition, or error for bad syntax.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiEvaluateCondition")]
		internal static extern uint MsiEvaluateCondition(IntPtr session, string condition);

		/// <summary>
		/// Takes persist as text, used when it is an output file path; the overload below covers
		/// predefined open modes.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiOpenDatabase")]
		internal static extern uint MsiOpenDatabase(string path, string persist, out IntPtr database);

		/// <summary>
		/// Binds the same export but takes the open mode as a pointer-sized value, so a predefined
		/// mode constant can be passed where the native parameter is typed as a string pointer.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiOpenDatabase")]
		internal static extern uint MsiOpenDatabase(string path, IntPtr openMode, out IntPtr database);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiDoAction")]
		internal static extern uint MsiDoAction(IntPtr session, string action);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiEnumComponentCosts")]
		internal static extern uint MsiEnumComponentCosts(IntPtr session, string component, int index, uint installState, StringBuilder drive, ref int driveLength, out int cost, out int tempCost);

		/// <summary>
		/// database may be IntPtr.Zero to open summary information straight from the file at path;
		/// count caps how many properties may be updated, and 0 opens it read-only.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetSummaryInformation")]
		internal static extern uint MsiGetSummaryInformation(IntPtr database, string path, int count, out IntPtr handle);

		/// <summary>
		/// Writes pending summary-information changes; without this call, values set through
		/// MsiSummaryInfoSetProperty are lost when the handle closes.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiSummaryInfoPersist")]
		internal static extern uint MsiSummaryInfoPersist(IntPtr handle);

		/// <summary>
		/// dataType tells which output was filled: integer types use integerData, VT_FILETIME uses
		/// dateTimeData, and string types use stringData with the usual character-count retry on
		/// stringDataLength.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiSummaryInfoGetProperty")]
		internal static extern uint MsiSummaryInfoGetProperty(IntPtr handle, int which, out VarEnum dataType, out int integerData, out System.Runtime.InteropServices.ComTypes.FILETIME dateTimeData, StringBuilder stringData, ref int stringDataLength);

		/// <summary>
		/// Takes dateTimeData as IntPtr so IntPtr.Zero can be passed when setting an integer or
		/// string property; the overload below passes a FILETIME by reference for date properties.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiSummaryInfoSetProperty")]
		internal static extern uint MsiSummaryInfoSetProperty(IntPtr handle, int propertyId, int dataType, int integerData, IntPtr dateTimeData, string stringData);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiSummaryInfoSetProperty")]
		internal static extern uint MsiSummaryInfoSetProperty(IntPtr handle, int propertyId, int dataType, int integerData, ref System.Runtime.InteropServices.ComTypes.FILETIME dateTimeData, string stringData);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiSummaryInfoGetPropertyCount")]
		internal static extern uint MsiSummaryInfoGetPropertyCount(IntPtr handle, out int count);

		/// <summary>
		/// The returned record holds one field per primary-key column name, with the table name in
		/// field 0; the caller closes it.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiDatabaseGetPrimaryKeys")]
		internal static extern uint MsiDatabaseGetPrimaryKeys(IntPtr database, string tableName, out IntPtr record);

		/// <summary>
		/// Like MsiEvaluateCondition, returns an MSICONDITION value: true for a persistent table,
		/// false for a temporary one, none when the table is unknown and error on bad arguments.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiDatabaseIsTablePersistent")]
		internal static extern uint MsiDatabaseIsTablePersistent(IntPtr database, string table);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetDatabaseState")]
		internal static extern uint MsiGetDatabaseState(IntPtr database);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiDatabaseApplyTransform")]
		internal static extern uint MsiDatabaseApplyTransform(IntPtr database, string transformFile, int errorConditions);

		/// <summary>
		/// Changes made through views, imports, merges or transforms stay uncommitted until this
		/// call; closing the handle without it discards them.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiDatabaseCommit")]
		internal static extern uint MsiDatabaseCommit(IntPtr handle);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiCreateTransformSummaryInfo")]
		internal static extern uint MsiCreateTransformSummaryInfo(IntPtr database, IntPtr databaseReference, string transformFile, int errorConditions, int validation);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiPreviewBillboard")]
		internal static extern uint MsiPreviewBillboard(IntPtr preview, string control, string billboard);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiPreviewDialog")]
		internal static extern uint MsiPreviewDialog(IntPtr preview, string dialog);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiDatabaseExport")]
		internal static extern uint MsiDatabaseExport(IntPtr database, string tableName, string folderPath, string fileName);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiEnableUIPreview")]
		internal static extern uint MsiEnableUIPreview(IntPtr database, out IntPtr preview);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiDatabaseImport")]
		internal static extern uint MsiDatabaseImport(IntPtr database, string folderPath, string fileName);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiDatabaseMerge")]
		internal static extern uint MsiDatabaseMerge(IntPtr database, IntPtr databaseMerge, string tableName);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetFeatureInfo")]
		internal static extern uint MsiGetFeatureInfo(IntPtr product, string feature, ref uint attributes, StringBuilder title, ref int titleLength, StringBuilder help, ref int helpLength);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiDatabaseGenerateTransform")]
		internal static extern uint MsiDatabaseGenerateTransform(IntPtr database, IntPtr databaseReference, string transformFile, int reserved1, int reserved2);

		/// <summary>
		/// Returns the database handle behind an install session, or zero on failure; the caller
		/// closes it.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetActiveDatabase")]
		internal static extern IntPtr MsiGetActiveDatabase(IntPtr session);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetComponentState")]
		internal static extern uint MsiGetComponentState(IntPtr session, string component, out uint installed, out uint action);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetFeatureCost")]
		internal static extern uint MsiGetFeatureCost(IntPtr session, string feature, uint costTree, uint state, out int cost);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetFeatureState")]
		internal static extern uint MsiGetFeatureState(IntPtr session, string feature, out uint installed, out uint action);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetFeatureValidStates")]
		internal static extern uint MsiGetFeatureValidStates(IntPtr session, string feature, out uint installState);

		/// <summary>
		/// Returns the session language ID directly rather than an error code.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetLanguage")]
		internal static extern uint MsiGetLanguage(IntPtr session);

		/// <summary>
		/// Returns the state of one run-mode flag as a number, nonzero meaning the mode is set.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetMode")]
		internal static extern uint MsiGetMode(IntPtr session, int runMode);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "Msi")]
		internal static extern uint Msi(IntPtr session);

		/// <summary>
		/// Enumerates clients by increasing index from 0 until ERROR_NO_MORE_ITEMS; product has no
		/// length argument, so it needs room for a 38-character GUID string plus terminator.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiEnumClients")]
		internal static extern uint MsiEnumClients(string component, int index, StringBuilder product);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiEnumComponentQualifiers")]
		internal static extern uint MsiEnumComponentQualifiers(string component, int index, StringBuilder qualifiers, ref int qualifiersLength, StringBuilder applicationData, ref int applicationDataLength);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetProductCode")]
		internal static extern uint MsiGetProductCode(string component, StringBuilder productCode);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiLocateComponent")]
		internal static extern uint MsiLocateComponent(string component, StringBuilder path, ref int pathLength);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiProvideQualifiedComponent")]
		internal static extern uint MsiProvideQualifiedComponent(string component, string qualifier, uint installMode, StringBuilder path, ref int pathLength);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiProvideQualifiedComponentEx")]
		internal static extern uint MsiProvideQualifiedComponentEx(string component, string qualifier, uint installMode, string product, int reserved1, int reserved2, StringBuilder path, ref int pathLength);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiAdvertiseProduct")]
		internal static extern uint MsiAdvertiseProduct(string packagePath, string scriptFilePath, string transforms, int language);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiAdvertiseProductEx")]
		internal static extern uint MsiAdvertiseProductEx(string packagePath, string scriptFilePath, string transforms, int language, int platform, int options);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiAdvertiseProductEx")]
		internal static extern uint MsiAdvertiseProductEx(string packagePath, int flags, string transforms, int language, int platform, int options);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiAdvertiseScript")]
		internal static extern uint MsiAdvertiseScript(string scriptPath, int flags, IntPtr key, int removeItems);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiInstallProduct")]
		internal static extern uint MsiInstallProduct(string packagePath, string commandLine);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiVerifyPackage")]
		internal static extern uint MsiVerifyPackage(string package);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiCollectUserInfo")]
		internal static extern uint MsiCollectUserInfo(string product);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiConfigureFeature")]
		internal static extern uint MsiConfigureFeature(string product, string feature, int state);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiConfigureProduct")]
		internal static extern uint MsiConfigureProduct(string product, int installLevel, int state);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiConfigureProductEx")]
		internal static extern uint MsiConfigureProductEx(string product, int installLevel, int state, string commandLine);

		/// <summary>
		/// Also enumerated by index from 0; feature and parent have no length arguments, so their
		/// capacity must already fit the longest identifier.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiEnumFeatures")]
		internal static extern uint MsiEnumFeatures(string product, int index, StringBuilder feature, StringBuilder parent);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiEnumPatches")]
		internal static extern uint MsiEnumPatches(string product, int index, StringBuilder patch, StringBuilder transforms, ref int transformsLength);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetComponentPath")]
		internal static extern uint MsiGetComponentPath(string product, string component, StringBuilder path, ref int pathLength);

		/// <summary>
		/// dateUsed arrives packed in MS-DOS date format, not as a DateTime or FILETIME.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetFeatureUsage")]
		internal static extern uint MsiGetFeatureUsage(string product, string feature, out uint usageCount, out ushort dateUsed);

		/// <summary>
		/// dataLength follows the character-count retry convention described at MsiRecordGetString.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetProductInfo")]
		internal static extern uint MsiGetProductInfo(string product, string property, StringBuilder data, ref int dataLength);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetUserInfo")]
		internal static extern uint MsiGetUserInfo(string product, StringBuilder userName, ref int userNameLength, StringBuilder organizationName, ref int organizationNameLength, StringBuilder serialNumber, ref int serialNumberLength);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiInstallMissingComponent")]
		internal static extern uint MsiInstallMissingComponent(string product, string component, int installState);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiInstallMissingFile")]
		internal static extern uint MsiInstallMissingFile(string product, string file);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiIsProductElevated")]
		internal static extern uint MsiIsProductElevated(string product, out int elevated);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiOpenProduct")]
		internal static extern uint MsiOpenProduct(string product, out IntPtr handle);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiUseFeatureEx")]
		internal static extern uint MsiUseFeatureEx(string product, string feature, int installMode, int reserved);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiUseFeature")]
		internal static extern uint MsiUseFeature(string product, string feature);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiSourceListForceResolution")]
		internal static extern uint MsiSourceListForceResolution(string product, string userName, int reserved);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiSourceListClearAll")]
		internal static extern uint MsiSourceListClearAll(string product, string userName, int reserved);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiSourceListAddSource")]
		internal static extern uint MsiSourceListAddSource(string product, string userName, int reserved, string source);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiReinstallProduct")]
		internal static extern uint MsiReinstallProduct(string product, int reinstallMode);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiReinstallFeature")]
		internal static extern uint MsiReinstallFeature(string product, string feature, int reinstallMode);

		/// <summary>
		/// Returns an INSTALLSTATE value in a uint, so negative states come back wrapped; for
		/// example -1 arrives as 4294967295 and must be cast to int before comparing.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiQueryProductState")]
		internal static extern uint MsiQueryProductState(string product);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiQueryFeatureState")]
		internal static extern uint MsiQueryFeatureState(string product, string feature);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiProvideComponent")]
		internal static extern uint MsiProvideComponent(string product, string feature, string component, uint installMode, StringBuilder path, ref int pathLength);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiApplyPatch")]
		internal static extern uint MsiApplyPatch(string patchPackage, string installPackage, int installType, string commandLine);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiEnableLog")]
		internal static extern uint MsiEnableLog(int logMode, string logFile, int attributes);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiEnumComponents")]
		internal static extern uint MsiEnumComponents(int index, StringBuilder component);

		/// <summary>
		/// Same indexed enumeration and fixed 39-character buffer as MsiEnumClients.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiEnumProducts")]
		internal static extern uint MsiEnumProducts(int index, StringBuilder product);

		/// <summary>
		/// Callers use the singular name MsiEnumRelatedProduct, while EntryPoint binds the export
		/// MsiEnumRelatedProducts; enumeration runs by index as with MsiEnumProducts.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiEnumRelatedProducts")]
		internal static extern uint MsiEnumRelatedProduct(string upgradeCode, int reserved, int index, StringBuilder product);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetFileHash")]
		internal static extern uint MsiGetFileHash(string path, int options, ref MSIFILEHASHINFO hash);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiSetInternalUI")]
		internal static extern uint MsiSetInternalUI(int uiLevel, IntPtr window);

		/// <summary>
		/// Native code keeps calling the handler after this returns, so the caller must hold a
		/// reference to the delegate for as long as it stays installed, or the garbage collector
		/// can reclaim it.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiSetExternalUI")]
		internal static extern uint MsiSetExternalUI(UIHandlerDelegate handler, int messageFilter, IntPtr context);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiProvideAssembly")]
		internal static extern uint MsiProvideAssembly(String assemblyName, String appContext, uint installMode, uint assemblyInfo, StringBuilder path, ref int pathLength);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiProcessAdvertiseScript")]
		internal static extern uint MsiProcessAdvertiseScript(string scriptFile, string iconFolder, IntPtr key, int shortcuts, int removeItems);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetShortcutTarget")]
		internal static extern uint MsiGetShortcutTarget(string shortcutTarget, StringBuilder productCode, StringBuilder featureID, StringBuilder componentCode);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetProductProperty")]
		internal static extern uint MsiGetProductProperty(IntPtr product, string property, StringBuilder val, ref int valueLength);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetProductInfoFromScript")]
		internal static extern uint MsiGetProductInfoFromScript(string scriptFile, StringBuilder productCode, out int language, out uint version, StringBuilder name, ref int nameLength, StringBuilder package, ref int packageLength);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetPatchInfo")]
		internal static extern uint MsiGetPatchInfo(string patch, string attribute, StringBuilder val, ref int valueLength);

		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetFileVersion")]
		internal static extern uint MsiGetFileVersion(string filePath, StringBuilder version, ref int versionLength, StringBuilder language, ref int languageLength);

		/// <summary>
		/// certificateContext receives a native certificate context that must be released through
		/// the crypt32 CertFreeCertificateContext function; hashLength gives the hash buffer size
		/// in bytes.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Auto, EntryPoint = "MsiGetFileSignatureInformation")]
		internal static extern uint MsiGetFileSignatureInformation(string signedObjectPath, uint flags, out IntPtr certificateContext, byte[] hash, ref uint hashLength);

		/// <summary>
		/// Overloads the earlier binding with a UIntPtr parameter, so the handle's declared type
		/// picks which declaration the compiler calls; no strings are marshaled, so the explicit
		/// Unicode setting changes nothing in the data passed.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Unicode, EntryPoint = "MsiSummaryInfoPersist")]
		internal static extern uint MsiSummaryInfoPersist(UIntPtr hSummaryInfo);

		/// <summary>
		/// Same UIntPtr pairing as above, for MsiDatabaseCommit.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Unicode, EntryPoint = "MsiDatabaseCommit")]
		internal static extern uint MsiDatabaseCommit(UIntPtr hDatabase);

		/// <summary>
		/// Returns a record with one field per view column, holding names for MSICOLINFO_NAMES or
		/// type definitions for MSICOLINFO_TYPES; the caller closes it.
		/// </summary>
		[DllImport("msi.dll", CharSet = CharSet.Unicode, EntryPoint = "MsiViewGetColumnInfo")]
		internal static extern uint MsiViewGetColumnInfo(IntPtr view, MSICOLINFO eColumnInfo, out IntPtr record);

		#endregion
	}
}
