/*
 * stubs/msi: a stand-in for Windows' msi.dll, built as libmsistub.so and loaded by Mono for
 * DllImport("msi.dll") through the dllmap in MSIHelper.dll.config. It exports only the entry
 * points the project's code calls, with the Windows Installer conventions: handles closed by
 * MsiCloseHandle, Win32 error codes, fields numbered from 1, string lengths that follow the
 * ERROR_MORE_DATA rules. Strings arrive and leave as UTF-8; the external UI handler gets UTF-16.
 *
 * Database work (databases, views, records, streams, summary information, export, import,
 * merge, commit) is real and handed to libmsi. The installer engine is a plain stand-in: opening
 * a session, doing an action, the external UI handler, install, advertise, verify and the dialog
 * preview only check what they are given (the package, the action, the dialog) and then do
 * nothing that needs Windows.
 */
#include <libmsi.h>
#include <gio/gio.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define ERROR_SUCCESS 0
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_DATA 13
#define ERROR_INVALID_PARAMETER 87
#define ERROR_OPEN_FAILED 110
#define ERROR_CALL_NOT_IMPLEMENTED 120
#define ERROR_MORE_DATA 234
#define ERROR_NO_MORE_ITEMS 259
#define ERROR_INSTALL_PACKAGE_OPEN_FAILED 1619
#define ERROR_INSTALL_PACKAGE_INVALID 1620
#define ERROR_FUNCTION_NOT_CALLED 1626
#define ERROR_FUNCTION_FAILED 1627
#define ERROR_DATATYPE_MISMATCH 1629
#define ERROR_INVALID_DATATYPE 1804

#define MSIMODIFY_REPLACE 4
#define MSIDBERROR_FUNCTIONERROR (-1)
#define INSTALLMESSAGE_USER 0x03000000
#define INSTALLMESSAGE_ACTIONSTART 0x08000000

enum kind { DATABASE = 1, SESSION, PREVIEW, VIEW, RECORD, SUMMARY };

typedef struct {
    enum kind kind;
    LibmsiDatabase *db;     /* every kind but RECORD and SUMMARY */
    LibmsiQuery *query;     /* VIEW */
    char *table;            /* VIEW: the table after FROM */
    int error;              /* VIEW: the MSIDBERROR of the last failed modify */
    LibmsiRecord *rec;      /* RECORD */
    LibmsiRecord *fetched;  /* RECORD fetched from a view: the values it was fetched with */
    uintptr_t view;         /* RECORD fetched from a view: that view's handle */
    LibmsiSummaryInfo *si;  /* SUMMARY */
} object;

typedef int (*ui_handler)(void *context, int type, const gunichar2 *message);
static ui_handler external_ui;
static int external_filter;
static void *external_context;

static GPtrArray *handles;

static uintptr_t new_handle(enum kind kind, LibmsiDatabase *db)
{
    object *o = g_new0(object, 1);
    o->kind = kind;
    o->db = db ? g_object_ref(db) : NULL;
    if (!handles)
        g_ptr_array_add(handles = g_ptr_array_new(), NULL);
    g_ptr_array_add(handles, o);
    return handles->len - 1;
}

static object *get(uintptr_t handle, enum kind kind)
{
    object *o = handles && handle && handle < handles->len ? handles->pdata[handle] : NULL;
    return o && (!kind || o->kind == kind) ? o : NULL;
}

/* A database handle, or a session's, which stands on its database. */
static LibmsiDatabase *get_db(uintptr_t handle)
{
    object *o = get(handle, 0);
    return o && (o->kind == DATABASE || o->kind == SESSION) ? o->db : NULL;
}

static unsigned result(gboolean ok, GError **error)
{
    static const unsigned codes[] = { 0, 5, 6, 8, 13, 14, 87, 110, 120, 234, 1168, 1246, 1608,
                                      1615, 1616, 1627, 1628, 1629, 1804 };
    unsigned code = ERROR_SUCCESS;
    if (!ok) {
        code = ERROR_FUNCTION_FAILED;
        if (*error && (*error)->domain == LIBMSI_RESULT_ERROR && (*error)->code > 0
            && (*error)->code < (int) G_N_ELEMENTS(codes))
            code = codes[(*error)->code];
    }
    g_clear_error(error);
    return code;
}

/* Copies value into buffer by the Windows rules: count is the capacity in, the length out. */
static unsigned copy_string(const char *value, char *buffer, unsigned *count)
{
    unsigned length = strlen(value);
    unsigned capacity = *count;
    *count = length;
    if (!buffer)
        return ERROR_SUCCESS;
    if (capacity)
        g_strlcpy(buffer, value, capacity);
    return capacity > length ? ERROR_SUCCESS : ERROR_MORE_DATA;
}

unsigned MsiCloseHandle(uintptr_t handle)
{
    object *o = get(handle, 0);
    if (!o)
        return ERROR_INVALID_HANDLE;
    handles->pdata[handle] = NULL;
    if (o->db) g_object_unref(o->db);
    if (o->query) g_object_unref(o->query);
    if (o->rec) g_object_unref(o->rec);
    if (o->fetched) g_object_unref(o->fetched);
    if (o->si) g_object_unref(o->si);
    g_free(o->table);
    g_free(o);
    return ERROR_SUCCESS;
}

/* Databases */

unsigned MsiOpenDatabase(const char *path, const char *persist, uintptr_t *handle)
{
    /* The predefined modes come as small integers in place of the output path; an output path
       is not taken here. */
    static const unsigned flags[] = { LIBMSI_DB_FLAGS_READONLY, LIBMSI_DB_FLAGS_TRANSACT, 0,
                                      LIBMSI_DB_FLAGS_CREATE | LIBMSI_DB_FLAGS_TRANSACT,
                                      LIBMSI_DB_FLAGS_CREATE };
    uintptr_t mode = (uintptr_t) persist;
    GError *error = NULL;
    LibmsiDatabase *db;
    *handle = 0;
    if (mode >= G_N_ELEMENTS(flags))
        return ERROR_CALL_NOT_IMPLEMENTED;
    db = libmsi_database_new(path, flags[mode], NULL, &error);
    if (!db) {
        unsigned code = error && error->domain == LIBMSI_RESULT_ERROR ? result(FALSE, &error) : ERROR_OPEN_FAILED;
        g_clear_error(&error);
        return code;
    }
    *handle = new_handle(DATABASE, db);
    g_object_unref(db);
    return ERROR_SUCCESS;
}

unsigned MsiDatabaseCommit(uintptr_t handle)
{
    GError *error = NULL;
    LibmsiDatabase *db = get_db(handle);
    char *path, *outpath;
    unsigned code;
    if (!db)
        return ERROR_INVALID_HANDLE;
    code = result(libmsi_database_commit(db, &error), &error);
    /* libmsi writes a transacted database to outpath and moves it over path, and a move that
       fails is only a warning there: the file left at outpath tells of it. */
    g_object_get(db, "path", &path, "outpath", &outpath, NULL);
    if (code == ERROR_SUCCESS && strcmp(path, outpath) && g_file_test(outpath, G_FILE_TEST_EXISTS))
        code = ERROR_FUNCTION_FAILED;
    g_free(path);
    g_free(outpath);
    return code;
}

unsigned MsiDatabaseExport(uintptr_t handle, const char *table, const char *folder, const char *file)
{
    GError *error = NULL;
    LibmsiDatabase *db = get_db(handle);
    char *path = g_build_filename(folder, file, NULL);
    int fd;
    gboolean ok;
    if (!db) {
        g_free(path);
        return ERROR_INVALID_HANDLE;
    }
    fd = open(path, O_WRONLY | O_CREAT | O_TRUNC, 0666);
    if (fd < 0) {
        g_free(path);
        return ERROR_OPEN_FAILED;
    }
    ok = libmsi_database_export(db, table, fd, &error);
    close(fd);
    if (!ok)
        unlink(path);
    g_free(path);
    return result(ok, &error);
}

unsigned MsiDatabaseImport(uintptr_t handle, const char *folder, const char *file)
{
    GError *error = NULL;
    LibmsiDatabase *db = get_db(handle);
    char *path = g_build_filename(folder, file, NULL);
    gboolean ok = db && libmsi_database_import(db, path, &error);
    g_free(path);
    return db ? result(ok, &error) : ERROR_INVALID_HANDLE;
}

unsigned MsiDatabaseMerge(uintptr_t handle, uintptr_t merge, const char *table)
{
    GError *error = NULL;
    LibmsiDatabase *db = get_db(handle), *other = get_db(merge);
    if (!db || !other)
        return ERROR_INVALID_HANDLE;
    return result(libmsi_database_merge(db, other, table, &error), &error);
}

/* Views */

unsigned MsiDatabaseOpenView(uintptr_t handle, const char *sql, uintptr_t *view)
{
    GError *error = NULL;
    LibmsiDatabase *db = get_db(handle);
    LibmsiQuery *query;
    const char *from;
    object *o;
    *view = 0;
    if (!db)
        return ERROR_INVALID_HANDLE;
    if (!(query = libmsi_query_new(db, sql, &error)))
        return result(FALSE, &error);
    *view = new_handle(VIEW, db);
    o = get(*view, VIEW);
    o->query = query;
    /* The table a modify writes to is the one named after FROM. */
    if ((from = strstr(sql, " FROM ")) || (from = strstr(sql, " from "))) {
        from += 6;
        while (*from == ' ' || *from == '`')
            from++;
        o->table = g_strndup(from, strcspn(from, "` ,"));
    }
    return ERROR_SUCCESS;
}

unsigned MsiViewExecute(uintptr_t view, uintptr_t record)
{
    GError *error = NULL;
    object *o = get(view, VIEW), *r = get(record, RECORD);
    if (!o || (record && !r))
        return ERROR_INVALID_HANDLE;
    return result(libmsi_query_execute(o->query, r ? r->rec : NULL, &error), &error);
}

static LibmsiRecord *copy_record(LibmsiRecord *rec)
{
    unsigned i, count = libmsi_record_get_field_count(rec);
    LibmsiRecord *copy = libmsi_record_new(count);
    for (i = 1; i <= count; i++) {
        char *value;
        if (libmsi_record_is_null(rec, i) || libmsi_record_get_stream(rec, i))
            continue;
        value = libmsi_record_get_string(rec, i);
        libmsi_record_set_string(copy, i, value);
        g_free(value);
    }
    return copy;
}

unsigned MsiViewFetch(uintptr_t view, uintptr_t *record)
{
    GError *error = NULL;
    object *o = get(view, VIEW), *r;
    LibmsiRecord *rec;
    *record = 0;
    if (!o)
        return ERROR_INVALID_HANDLE;
    if (!(rec = libmsi_query_fetch(o->query, &error)))
        return error ? result(FALSE, &error) : ERROR_NO_MORE_ITEMS;
    *record = new_handle(RECORD, NULL);
    r = get(*record, RECORD);
    r->rec = rec;
    r->fetched = copy_record(rec);
    r->view = view;
    return ERROR_SUCCESS;
}

unsigned MsiViewClose(uintptr_t view)
{
    GError *error = NULL;
    object *o = get(view, VIEW);
    return o ? result(libmsi_query_close(o->query, &error), &error) : ERROR_INVALID_HANDLE;
}

unsigned MsiViewGetColumnInfo(uintptr_t view, int info, uintptr_t *record)
{
    GError *error = NULL;
    object *o = get(view, VIEW);
    LibmsiRecord *rec;
    *record = 0;
    if (!o)
        return ERROR_INVALID_HANDLE;
    if (!(rec = libmsi_query_get_column_info(o->query, info, &error)))
        return result(FALSE, &error);
    *record = new_handle(RECORD, NULL);
    get(*record, RECORD)->rec = rec;
    return ERROR_SUCCESS;
}

int MsiViewGetError(uintptr_t view, char *columns, unsigned *count)
{
    object *o = get(view, VIEW);
    if (!o)
        return -3; /* MSIDBERROR_INVALIDARG */
    if (columns && *count)
        *columns = 0;
    *count = 0;
    return o->error;
}

/* Runs sql with the values of params on db. */
static gboolean run(LibmsiDatabase *db, const char *sql, LibmsiRecord *params, GError **error)
{
    LibmsiQuery *query = libmsi_query_new(db, sql, error);
    gboolean ok = query && libmsi_query_execute(query, params, error);
    if (query)
        g_object_unref(query);
    return ok;
}

/* Sets field i of params from field j of rec as the column type asks: an integer column takes
   only a number. */
static gboolean set_param(LibmsiRecord *params, unsigned i, LibmsiRecord *rec, unsigned j,
                          const char *type)
{
    char *value, *end;
    gboolean ok = TRUE;
    if (libmsi_record_is_null(rec, j))
        return TRUE;
    value = libmsi_record_get_string(rec, j);
    if (g_ascii_tolower(type[0]) == 'i' || g_ascii_tolower(type[0]) == 'j') {
        long number = strtol(value, &end, 10);
        ok = *value && !*end;
        if (ok)
            libmsi_record_set_int(params, i, (int) number);
    } else if (*value) {
        libmsi_record_set_string(params, i, value);
    }
    g_free(value);
    return ok;
}

/* MSIMODIFY_REPLACE: the row the record was fetched as, found by its primary key values, takes
   the record's values; streams stay as they are. libmsi updates no key column, so a row whose
   key changes is inserted anew and the old one deleted. */
static unsigned replace(object *v, object *r)
{
    GError *error = NULL;
    LibmsiRecord *names = libmsi_query_get_column_info(v->query, LIBMSI_COL_INFO_NAMES, NULL);
    LibmsiRecord *types = libmsi_query_get_column_info(v->query, LIBMSI_COL_INFO_TYPES, NULL);
    LibmsiRecord *keys = v->table ? libmsi_database_get_primary_keys(v->db, v->table, NULL) : NULL;
    LibmsiRecord *insert = NULL, *update = NULL, *old = NULL;
    GString *set = g_string_new(NULL), *where = g_string_new(NULL);
    GString *columns = g_string_new(NULL), *values = g_string_new(NULL);
    unsigned i, k, count, nkeys, ninsert = 0, nupdate = 0, key_changed = 0, bad = 0;
    unsigned key_of[33] = { 0 }; /* column -> its place among the keys, 0 for no key */
    unsigned code = ERROR_FUNCTION_FAILED;
    char *sql;

    if (!names || !types || !keys)
        goto done;
    count = MIN(libmsi_record_get_field_count(names), 32);
    nkeys = libmsi_record_get_field_count(keys);
    for (k = 1; k <= nkeys; k++) {
        char *key = libmsi_record_get_string(keys, k);
        for (i = 1; i <= count; i++) {
            char *name = libmsi_record_get_string(names, i);
            if (!strcmp(name, key))
                key_of[i] = k;
            g_free(name);
        }
        g_string_append_printf(where, "%s`%s` = ?", k > 1 ? " AND " : "", key);
        g_free(key);
    }
    insert = libmsi_record_new(count);
    update = libmsi_record_new(count + nkeys);
    old = libmsi_record_new(nkeys);
    for (i = 1; i <= count; i++) {
        char *name = libmsi_record_get_string(names, i), *type = libmsi_record_get_string(types, i);
        if (key_of[i]) {
            char *now = libmsi_record_get_string(r->rec, i), *before = libmsi_record_get_string(r->fetched, i);
            key_changed |= strcmp(now, before) != 0;
            set_param(old, key_of[i], r->fetched, i, type);
            g_free(now);
            g_free(before);
            nkeys--;
        }
        if (g_ascii_tolower(type[0]) != 'v' && g_ascii_tolower(type[0]) != 'o') {
            bad |= !set_param(insert, ++ninsert, r->rec, i, type);
            g_string_append_printf(columns, "%s`%s`", ninsert > 1 ? ", " : "", name);
            g_string_append_printf(values, "%s?", ninsert > 1 ? ", " : "");
            if (!key_of[i]) {
                set_param(update, ++nupdate, r->rec, i, type);
                g_string_append_printf(set, "%s`%s` = ?", nupdate > 1 ? ", " : "", name);
            }
        }
        g_free(name);
        g_free(type);
    }
    if (nkeys) /* a key column that the view lacks: the row cannot be found */
        goto done;
    if (bad) {
        code = ERROR_INVALID_DATA;
        goto done;
    }
    if (!key_changed) {
        for (i = 1; i <= count; i++)
            if (key_of[i]) {
                char *type = libmsi_record_get_string(types, i);
                set_param(update, nupdate + key_of[i], r->fetched, i, type);
                g_free(type);
            }
        sql = g_strdup_printf("UPDATE `%s` SET %s WHERE %s", v->table, set->str, where->str);
        code = nupdate ? result(run(v->db, sql, update, &error), &error) : ERROR_SUCCESS;
    } else {
        sql = g_strdup_printf("INSERT INTO `%s` (%s) VALUES (%s)", v->table, columns->str, values->str);
        code = result(run(v->db, sql, insert, &error), &error);
        g_free(sql);
        sql = g_strdup_printf("DELETE FROM `%s` WHERE %s", v->table, where->str);
        if (code == ERROR_SUCCESS)
            code = result(run(v->db, sql, old, &error), &error);
    }
    g_free(sql);
    if (code == ERROR_SUCCESS) {
        g_object_unref(r->fetched);
        r->fetched = copy_record(r->rec);
    }
done:
    v->error = code == ERROR_SUCCESS ? 0 : MSIDBERROR_FUNCTIONERROR;
    g_string_free(set, TRUE);
    g_string_free(where, TRUE);
    g_string_free(columns, TRUE);
    g_string_free(values, TRUE);
    if (names) g_object_unref(names);
    if (types) g_object_unref(types);
    if (keys) g_object_unref(keys);
    if (insert) g_object_unref(insert);
    if (update) g_object_unref(update);
    if (old) g_object_unref(old);
    return code;
}

unsigned MsiViewModify(uintptr_t view, int mode, uintptr_t record)
{
    object *v = get(view, VIEW), *r = get(record, RECORD);
    if (!v || !r)
        return ERROR_INVALID_HANDLE;
    if (mode != MSIMODIFY_REPLACE)
        return ERROR_CALL_NOT_IMPLEMENTED;
    if (!r->fetched || r->view != view)
        return ERROR_FUNCTION_FAILED;
    return replace(v, r);
}

/* Records */

uintptr_t MsiCreateRecord(unsigned count)
{
    uintptr_t handle = new_handle(RECORD, NULL);
    get(handle, RECORD)->rec = libmsi_record_new(count);
    return handle;
}

#define RECORD_OR(value) object *o = get(record, RECORD); if (!o) return value

unsigned MsiRecordGetFieldCount(uintptr_t record)
{
    RECORD_OR((unsigned) -1);
    return libmsi_record_get_field_count(o->rec);
}

int MsiRecordGetInteger(uintptr_t record, unsigned field)
{
    char *value, *end;
    long number;
    RECORD_OR((int) LIBMSI_NULL_INT);
    if (libmsi_record_is_null(o->rec, field) || libmsi_record_get_stream(o->rec, field))
        return (int) LIBMSI_NULL_INT;
    value = libmsi_record_get_string(o->rec, field);
    number = strtol(value, &end, 10);
    if (!*value || *end)
        number = (int) LIBMSI_NULL_INT;
    g_free(value);
    return (int) number;
}

unsigned MsiRecordGetString(uintptr_t record, unsigned field, char *buffer, unsigned *count)
{
    char *value;
    unsigned code;
    RECORD_OR(ERROR_INVALID_HANDLE);
    value = libmsi_record_get_string(o->rec, field);
    code = copy_string(value ? value : "", buffer, count);
    g_free(value);
    return code;
}

static gsize stream_size(GInputStream *stream)
{
    char buffer[4096];
    gssize n;
    gsize size = 0;
    while ((n = g_input_stream_read(stream, buffer, sizeof buffer, NULL, NULL)) > 0)
        size += n;
    g_seekable_seek(G_SEEKABLE(stream), 0, G_SEEK_SET, NULL, NULL);
    return size;
}

unsigned MsiRecordDataSize(uintptr_t record, unsigned field)
{
    GInputStream *stream;
    char *value;
    unsigned size;
    RECORD_OR(0);
    if (libmsi_record_is_null(o->rec, field))
        return 0;
    if ((stream = libmsi_record_get_stream(o->rec, field)))
        return stream_size(stream);
    value = libmsi_record_get_string(o->rec, field);
    size = strlen(value);
    g_free(value);
    return size;
}

unsigned MsiRecordIsNull(uintptr_t record, unsigned field)
{
    RECORD_OR(1);
    return field > libmsi_record_get_field_count(o->rec) || libmsi_record_is_null(o->rec, field);
}

unsigned MsiRecordSetString(uintptr_t record, unsigned field, const char *value)
{
    RECORD_OR(ERROR_INVALID_HANDLE);
    return libmsi_record_set_string(o->rec, field, value && *value ? value : NULL)
        ? ERROR_SUCCESS : ERROR_INVALID_PARAMETER;
}

unsigned MsiRecordSetInteger(uintptr_t record, unsigned field, int value)
{
    RECORD_OR(ERROR_INVALID_HANDLE);
    return libmsi_record_set_int(o->rec, field, value) ? ERROR_SUCCESS : ERROR_INVALID_PARAMETER;
}

unsigned MsiRecordSetStream(uintptr_t record, unsigned field, const char *path)
{
    RECORD_OR(ERROR_INVALID_HANDLE);
    return libmsi_record_load_stream(o->rec, field, path) ? ERROR_SUCCESS : ERROR_OPEN_FAILED;
}

unsigned MsiRecordReadStream(uintptr_t record, unsigned field, char *buffer, int *length)
{
    GInputStream *stream;
    gsize read = 0;
    RECORD_OR(ERROR_INVALID_HANDLE);
    if (!(stream = libmsi_record_get_stream(o->rec, field)))
        return ERROR_INVALID_DATATYPE;
    g_input_stream_read_all(stream, buffer, *length, &read, NULL, NULL);
    *length = read;
    return ERROR_SUCCESS;
}

unsigned MsiRecordClearData(uintptr_t record)
{
    RECORD_OR(ERROR_INVALID_HANDLE);
    libmsi_record_clear(o->rec);
    return ERROR_SUCCESS;
}

/* Summary information */

/* Opens the summary information of an open database; a path alone is not taken here. */
unsigned MsiGetSummaryInformation(uintptr_t database, const char *path, unsigned count, uintptr_t *handle)
{
    GError *error = NULL;
    LibmsiDatabase *db = get_db(database);
    LibmsiSummaryInfo *si;
    *handle = 0;
    if (!db)
        return ERROR_INVALID_HANDLE;
    if (!(si = libmsi_summary_info_new(db, count, &error)))
        return result(FALSE, &error);
    *handle = new_handle(SUMMARY, db);
    get(*handle, SUMMARY)->si = si;
    return ERROR_SUCCESS;
}

typedef struct { uint32_t low, high; } filetime;

unsigned MsiSummaryInfoGetProperty(uintptr_t handle, unsigned property, unsigned *type, int *number,
                                   filetime *time, char *buffer, unsigned *count)
{
    GError *error = NULL;
    object *o = get(handle, SUMMARY);
    guint64 value;
    if (!o)
        return ERROR_INVALID_HANDLE;
    switch (libmsi_summary_info_get_property_type(o->si, property, &error)) {
    case LIBMSI_PROPERTY_TYPE_INT:
        *type = property == LIBMSI_PROPERTY_CODEPAGE ? 2 /* VT_I2 */ : 3 /* VT_I4 */;
        *number = libmsi_summary_info_get_int(o->si, property, &error);
        break;
    case LIBMSI_PROPERTY_TYPE_STRING:
        *type = 30; /* VT_LPSTR */
        return copy_string(libmsi_summary_info_get_string(o->si, property, &error), buffer, count);
    case LIBMSI_PROPERTY_TYPE_FILETIME:
        *type = 64; /* VT_FILETIME */
        value = libmsi_summary_info_get_filetime(o->si, property, &error);
        time->low = (uint32_t) value;
        time->high = (uint32_t) (value >> 32);
        break;
    default:
        *type = 0; /* VT_EMPTY */
    }
    return result(error == NULL, &error);
}

unsigned MsiSummaryInfoSetProperty(uintptr_t handle, unsigned property, unsigned type, int number,
                                   const filetime *time, const char *value)
{
    GError *error = NULL;
    object *o = get(handle, SUMMARY);
    gboolean ok;
    if (!o)
        return ERROR_INVALID_HANDLE;
    if (type == 2 || type == 3)
        ok = libmsi_summary_info_set_int(o->si, property, number, &error);
    else if (type == 30)
        ok = libmsi_summary_info_set_string(o->si, property, value, &error);
    else if (type == 64 && time)
        ok = libmsi_summary_info_set_filetime(o->si, property, ((guint64) time->high << 32) | time->low, &error);
    else
        return ERROR_DATATYPE_MISMATCH;
    return result(ok, &error);
}

unsigned MsiSummaryInfoPersist(uintptr_t handle)
{
    GError *error = NULL;
    object *o = get(handle, SUMMARY);
    return o ? result(libmsi_summary_info_persist(o->si, &error), &error) : ERROR_INVALID_HANDLE;
}

/* The installer engine: a plain stand-in. */

/* Whether sql, with one string parameter, finds a row in db. */
static gboolean has_row(LibmsiDatabase *db, const char *sql, const char *value)
{
    LibmsiRecord *param = libmsi_record_new(1), *row = NULL;
    LibmsiQuery *query;
    libmsi_record_set_string(param, 1, value);
    if ((query = libmsi_query_new(db, sql, NULL))) {
        if (libmsi_query_execute(query, param, NULL))
            row = libmsi_query_fetch(query, NULL);
        g_object_unref(query);
    }
    g_object_unref(param);
    if (row)
        g_object_unref(row);
    return row != NULL;
}

/* Opens a package read-only, or says why it cannot be. */
static unsigned open_package(const char *path, LibmsiDatabase **db)
{
    *db = NULL;
    if (!path || access(path, R_OK))
        return ERROR_INSTALL_PACKAGE_OPEN_FAILED;
    *db = libmsi_database_new(path, LIBMSI_DB_FLAGS_READONLY, NULL, NULL);
    return *db ? ERROR_SUCCESS : ERROR_INSTALL_PACKAGE_INVALID;
}

static unsigned check_package(const char *path)
{
    LibmsiDatabase *db;
    unsigned code = open_package(path, &db);
    if (db)
        g_object_unref(db);
    return code;
}

unsigned MsiOpenPackageEx(const char *path, unsigned options, uintptr_t *handle)
{
    LibmsiDatabase *db = NULL;
    unsigned code = ERROR_SUCCESS;
    *handle = 0;
    /* "#N" names the database handle N that the caller has open. */
    if (path && path[0] == '#') {
        if (!(db = get_db(strtoul(path + 1, NULL, 10))))
            return ERROR_INVALID_HANDLE;
        g_object_ref(db);
    } else if ((code = open_package(path, &db)) != ERROR_SUCCESS) {
        return code;
    }
    *handle = new_handle(SESSION, db);
    g_object_unref(db);
    return ERROR_SUCCESS;
}

unsigned MsiOpenPackage(const char *path, uintptr_t *handle)
{
    return MsiOpenPackageEx(path, 0, handle);
}

uintptr_t MsiSetExternalUI(ui_handler handler, int filter, void *context)
{
    ui_handler previous = external_ui;
    external_ui = handler;
    external_filter = filter;
    external_context = context;
    return (uintptr_t) previous;
}

static void tell(int type, const char *message)
{
    gunichar2 *text;
    if (!external_ui || !(external_filter & (1 << (type >> 24))))
        return;
    text = g_utf8_to_utf16(message, -1, NULL, NULL, NULL);
    external_ui(external_context, type, text);
    g_free(text);
}

unsigned MsiDoAction(uintptr_t session, const char *action)
{
    object *o = get(session, SESSION);
    LibmsiQuery *tables;
    LibmsiRecord *row;
    gboolean found = FALSE;
    char *message;
    if (!o)
        return ERROR_INVALID_HANDLE;
    /* An action is known when a table of the session has it in an Action column. */
    tables = libmsi_query_new(o->db, "SELECT `Table` FROM `_Columns` WHERE `Name` = 'Action'", NULL);
    if (tables && libmsi_query_execute(tables, NULL, NULL)) {
        while (!found && (row = libmsi_query_fetch(tables, NULL))) {
            char *table = libmsi_record_get_string(row, 1);
            char *sql = g_strdup_printf("SELECT `Action` FROM `%s` WHERE `Action` = ?", table);
            found = has_row(o->db, sql, action);
            g_free(sql);
            g_free(table);
            g_object_unref(row);
        }
    }
    if (tables)
        g_object_unref(tables);
    if (!found)
        return ERROR_FUNCTION_NOT_CALLED;
    tell(INSTALLMESSAGE_ACTIONSTART, action);
    message = g_strdup_printf("%s\t3\tThe installer engine is not available here, so %s was not run.",
                              action, action);
    tell(INSTALLMESSAGE_USER, message);
    g_free(message);
    return ERROR_SUCCESS;
}

unsigned MsiInstallProduct(const char *path, const char *command_line)
{
    return check_package(path);
}

unsigned MsiAdvertiseProduct(const char *path, const char *script, const char *transforms, int language)
{
    return check_package(path);
}

unsigned MsiAdvertiseProductEx(const char *path, const char *script, const char *transforms,
                               int language, int platform, int options)
{
    return check_package(path);
}

unsigned MsiVerifyPackage(const char *path)
{
    return check_package(path);
}

unsigned MsiEnableUIPreview(uintptr_t database, uintptr_t *preview)
{
    object *o = get(database, DATABASE);
    *preview = 0;
    if (!o)
        return ERROR_INVALID_HANDLE;
    *preview = new_handle(PREVIEW, o->db);
    return ERROR_SUCCESS;
}

unsigned MsiPreviewDialog(uintptr_t preview, const char *dialog)
{
    object *o = get(preview, PREVIEW);
    if (!o)
        return ERROR_INVALID_HANDLE;
    /* No dialog is drawn here; an empty name hides it. */
    if (!dialog || !*dialog || has_row(o->db, "SELECT `Dialog` FROM `Dialog` WHERE `Dialog` = ?", dialog))
        return ERROR_SUCCESS;
    return ERROR_FUNCTION_FAILED;
}
