/*
 * fbodbc.c - a stand-in ODBC driver for Firebird, written for the Solnerel project.
 *
 * It implements only the ODBC calls that Mono's System.Data.Odbc makes (through unixODBC)
 * for the pattern in SqlDataSet.cs / SqlBag.cs: connect, SQLExecDirect of SQL text with
 * optional `?` parameters, fetch with SQLGetData, column names/types via SQLColAttribute,
 * row counts, autocommit or manual transactions, and diagnostics. It is written from the
 * ODBC reference and Firebird's C API (ibase.h, libfbclient); it is not a general driver.
 *
 * - ANSI driver (no ...W entry points): unixODBC hands over SQL text in the process codeset,
 *   which is UTF-8 when the process runs with LANG=C.UTF-8. The driver converts it to WIN1251
 *   (the connection charset); text columns are returned as UTF-16 for SQL_C_WCHAR (what Mono
 *   asks for) or UTF-8 for SQL_C_CHAR. The WIN1251 <-> Unicode table is built once with iconv.
 * - Connection string: Driver=<path>/libfbodbc.so;Database=<path or host:path>[;User=..;Password=..]
 *   (defaults SYSDBA/masterkey). Embedded Firebird 3 is used when Database is a plain path.
 * - Column types reported (SQLColAttribute concise type): INTEGER 4, SMALLINT 5, BIGINT -5,
 *   NUMERIC/DECIMAL 2 (Mono reads BIGINT and NUMERIC as text, '.' decimals), DOUBLE 8, FLOAT 6
 *   (Mono reads it as Double), TIMESTAMP 93, DATE 91, TIME 92, CHAR 1, VARCHAR 12, BLOB SUB_TYPE
 *   TEXT -1, other BLOB -4, BOOLEAN -7. Long values are returned in pieces (01004).
 * - Autocommit (default): each statement runs in its own transaction, committed at once, or
 *   for a SELECT when the cursor reaches its end or is closed/freed. With autocommit off the
 *   statements of a connection share one transaction until SQLEndTran.
 * - Threads: handles are not shared between threads by the callers; the only shared state is
 *   the charset table (set up under pthread_once) and each connection's statement list (mutex).
 * - Embedded Firebird in its default ServerMode (Super) lets one process at a time open a
 *   database file; a second process (another site, a test runner, isql-fb) gets "Database
 *   already opened with engine instance". For several processes, run every process that opens
 *   the file (isql-fb too) with FIREBIRD=<repo>/stubs/fbroot (made by `make -C stubs`), whose
 *   firebird.conf says ServerMode = SuperClassic.
 */
#include <ibase.h>
/* ibase.h and sql.h both define these names; keep Firebird's values under FT_ names. */
enum { FT_TEXT = 452, FT_VARYING = 448, FT_SHORT = 500, FT_LONG = 496, FT_FLOAT = 482,
       FT_DOUBLE = 480, FT_D_FLOAT = 530, FT_TIMESTAMP = 510, FT_BLOB = 520, FT_TIME = 560,
       FT_DATE = 570, FT_INT64 = 580, FT_BOOLEAN = 32764, FT_NULL = 32766 };
#undef SQL_FLOAT
#undef SQL_DOUBLE
#undef SQL_TIMESTAMP
#undef SQL_TYPE_TIME
#undef SQL_TYPE_DATE
#undef SQL_DATE
#include <sql.h>
#include <sqlext.h>
#include <iconv.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>

#define API __attribute__((visibility("default"))) SQLRETURN SQL_API
#define CS_WIN1251 52   /* Firebird character set id */

/* ---------------------------------------------------------------- charset */

static unsigned short cp2u[256];            /* WIN1251 byte -> Unicode */
static pthread_once_t cp_once = PTHREAD_ONCE_INIT;

static void cp_init(void)
{
    iconv_t cd = iconv_open("UTF-16LE", "WINDOWS-1251");
    for (int i = 0; i < 256; i++) {
        char in = (char)i, out[4], *ip = &in, *op = out;
        size_t il = 1, ol = sizeof out;
        cp2u[i] = i < 128 ? i : '?';
        if (cd != (iconv_t)-1 && iconv(cd, &ip, &il, &op, &ol) != (size_t)-1 && ol == 2)
            cp2u[i] = (unsigned char)out[0] | (unsigned char)out[1] << 8;
    }
    if (cd != (iconv_t)-1) iconv_close(cd);
}

static unsigned char u2cp(unsigned u)
{
    if (u < 128) return (unsigned char)u;
    for (int i = 128; i < 256; i++)
        if (cp2u[i] == u) return (unsigned char)i;
    return '?';
}

/* UTF-8 -> WIN1251 (malloc'd, NUL-terminated) */
static char *utf8_to_cp(const char *s, size_t n, size_t *outn)
{
    char *o = malloc(n + 1);
    size_t j = 0;
    for (size_t i = 0; i < n;) {
        unsigned c = (unsigned char)s[i], u;
        int k = c < 0x80 ? 1 : (c & 0xE0) == 0xC0 ? 2 : (c & 0xF0) == 0xE0 ? 3 : (c & 0xF8) == 0xF0 ? 4 : 1;
        u = k == 1 ? (c < 0x80 ? c : '?') : c & (0x7F >> k);
        for (int m = 1; m < k; m++)
            u = i + m < n ? u << 6 | ((unsigned char)s[i + m] & 0x3F) : '?';
        i += k;
        o[j++] = u2cp(u);
    }
    o[j] = 0;
    *outn = j;
    return o;
}

/* UTF-16 (n code units) -> WIN1251 */
static char *w_to_cp(const SQLWCHAR *w, size_t n, size_t *outn)
{
    char *o = malloc(n + 1);
    for (size_t i = 0; i < n; i++) o[i] = u2cp(w[i]);
    o[n] = 0;
    *outn = n;
    return o;
}

/* WIN1251 -> UTF-8 (up to 3 bytes per char) */
static size_t cp_to_utf8(const char *s, size_t n, char *o)
{
    size_t j = 0;
    for (size_t i = 0; i < n; i++) {
        unsigned u = cp2u[(unsigned char)s[i]];
        if (u < 0x80) o[j++] = u;
        else if (u < 0x800) { o[j++] = 0xC0 | u >> 6; o[j++] = 0x80 | (u & 0x3F); }
        else { o[j++] = 0xE0 | u >> 12; o[j++] = 0x80 | (u >> 6 & 0x3F); o[j++] = 0x80 | (u & 0x3F); }
    }
    o[j] = 0;
    return j;
}

/* ---------------------------------------------------------------- handles */

typedef struct {
    int has;
    char state[6];
    SQLINTEGER native;
    char msg[6200];      /* UTF-8 */
} Diag;

typedef struct Stmt Stmt;

typedef struct {
    Diag d;
} Env;

typedef struct {
    Diag d;
    isc_db_handle db;
    isc_tr_handle tr;          /* shared transaction when autocommit is off */
    int autocommit, iso;
    pthread_mutex_t mu;        /* guards stmts */
    Stmt *stmts;
    char key[1600];            /* database, user and role: the pool key of the attachment */
} Dbc;

/* Attachments are pooled per process, as an ODBC driver manager pools connections: SQLDisconnect
 * keeps the attachment for the next SQLDriverConnect to the same database. The site opens and
 * closes a connection for nearly every query, and attaching and detaching that often lets
 * Firebird 3's embedded engine hang in isc_detach_database when it removes and recreates its
 * shared monitoring file. */
typedef struct Pooled { struct Pooled *next; isc_db_handle db; char key[1600]; } Pooled;
static Pooled *pool;
static pthread_mutex_t pool_mu = PTHREAD_MUTEX_INITIALIZER;

typedef struct {
    SQLSMALLINT ctype;
    SQLPOINTER ptr;
    SQLLEN buflen, *ind;
} Param;

typedef struct Tmp { struct Tmp *next; } Tmp;   /* scratch blocks for one execute */

struct Stmt {
    Diag d;
    Dbc *dbc;
    Stmt *next;
    isc_stmt_handle h;
    isc_tr_handle tr;          /* own transaction in autocommit mode */
    int own;                   /* statement ran in autocommit mode */
    XSQLDA *out, *in;
    char *buf;                 /* output row buffer */
    int ncols, open, eof, single;
    SQLLEN rows;
    Param *par;
    int npar;
    Tmp *tmp;
    int gcol, gdone;           /* SQLGetData piecewise state */
    char *gbuf;
    size_t glen, goff;
    int desc[4];               /* placeholders handed out as descriptor handles */
};

static void diag_clear(Diag *d) { d->has = 0; }

static SQLRETURN diag_set(Diag *d, const char *state, const char *msg, SQLRETURN rc)
{
    d->has = 1;
    memcpy(d->state, state, 6);
    d->native = 0;
    snprintf(d->msg, sizeof d->msg, "%s", msg);
    return rc;
}

static SQLRETURN diag_fb(Diag *d, const ISC_STATUS *st)
{
    char part[1024], msg[2048];
    const ISC_STATUS *p = st;
    size_t n = 0;
    msg[0] = 0;
    while (fb_interpret(part, sizeof part, &p) > 0) {
        n += snprintf(msg + n, sizeof msg - n, "%s%s", n ? "\n" : "", part);
        if (n >= sizeof msg - 1) { n = sizeof msg - 1; break; }
    }
    d->has = 1;
    fb_sqlstate(d->state, st);
    d->state[5] = 0;
    d->native = isc_sqlcode(st);
    cp_to_utf8(msg, n, d->msg);
    return SQL_ERROR;
}

static Diag *diag_of(SQLSMALLINT type, SQLHANDLE h)
{
    if (!h) return NULL;
    switch (type) {
    case SQL_HANDLE_ENV: return &((Env *)h)->d;
    case SQL_HANDLE_DBC: return &((Dbc *)h)->d;
    case SQL_HANDLE_STMT: return &((Stmt *)h)->d;
    }
    return NULL;
}

/* copy a NUL-terminated string to an ODBC output buffer */
static SQLRETURN out_str(const char *s, SQLPOINTER buf, SQLLEN buflen, void *outlen, int lenIsInt)
{
    size_t n = strlen(s);
    if (outlen) { if (lenIsInt) *(SQLINTEGER *)outlen = n; else *(SQLSMALLINT *)outlen = n; }
    if (buf && buflen > 0) {
        size_t k = n < (size_t)buflen - 1 ? n : (size_t)buflen - 1;
        memcpy(buf, s, k);
        ((char *)buf)[k] = 0;
    }
    return buf && n >= (size_t)buflen ? SQL_SUCCESS_WITH_INFO : SQL_SUCCESS;
}

/* ---------------------------------------------------------------- Firebird helpers */

/* autocommit statements always run read committed; the isolation level set by the caller
   applies to the shared transaction */
static int start_tr(Dbc *c, isc_tr_handle *tr, int iso, ISC_STATUS *st)
{
    if (*tr) return 0;
    char tpb[8];
    int n = 0;
    tpb[n++] = isc_tpb_version3;
    tpb[n++] = isc_tpb_write;
    tpb[n++] = isc_tpb_wait;
    if (iso == SQL_TXN_SERIALIZABLE) tpb[n++] = isc_tpb_consistency;
    else if (iso == SQL_TXN_REPEATABLE_READ) tpb[n++] = isc_tpb_concurrency;
    else { tpb[n++] = isc_tpb_read_committed; tpb[n++] = isc_tpb_rec_version; }
    return isc_start_transaction(st, tr, 1, &c->db, n, tpb) ? -1 : 0;
}

/* commit or roll back; a failed commit is rolled back and returns -1 with the error in st */
static int end_tr(isc_tr_handle *tr, int commit, ISC_STATUS *st)
{
    ISC_STATUS st2[20];
    if (!*tr) return 0;
    if (commit && !isc_commit_transaction(st, tr)) return 0;
    isc_rollback_transaction(commit ? st2 : st, tr);
    *tr = 0;   /* after a failed rollback there is nothing more to do with the handle */
    return commit ? -1 : 0;
}

static XSQLDA *sqlda(int n)
{
    XSQLDA *d = calloc(1, XSQLDA_LENGTH(n));
    d->version = SQLDA_VERSION1;
    d->sqln = n;
    return d;
}

static void *tmp_alloc(Stmt *s, size_t n)
{
    Tmp *t = malloc(sizeof(Tmp) + n + 8);
    t->next = s->tmp;
    s->tmp = t;
    return (char *)t + sizeof(Tmp);
}

static void tmp_free(Stmt *s)
{
    while (s->tmp) { Tmp *t = s->tmp; s->tmp = t->next; free(t); }
}

static isc_tr_handle *stmt_tr(Stmt *s) { return s->own ? &s->tr : &s->dbc->tr; }

static void close_cursor(Stmt *s)
{
    ISC_STATUS st[20];
    if (s->open && !s->single) isc_dsql_free_statement(st, &s->h, DSQL_close);
    if (s->open) s->eof = 1;
    s->open = 0;
    s->single = 0;
    if (s->own && s->tr) end_tr(&s->tr, 1, st);
    s->gcol = 0;
}

/* release everything Firebird-side (before detach or on free) */
static void stmt_release(Stmt *s)
{
    ISC_STATUS st[20];
    close_cursor(s);
    if (s->tr) end_tr(&s->tr, 0, st);
    if (s->h) isc_dsql_free_statement(st, &s->h, DSQL_drop);
    s->h = 0;
    s->ncols = 0;
    s->eof = 0;
}

static int put_blob(Stmt *s, const char *p, size_t n, ISC_QUAD *id, ISC_STATUS *st)
{
    isc_blob_handle bh = 0;
    ISC_STATUS st2[20];
    if (isc_create_blob2(st, &s->dbc->db, stmt_tr(s), &bh, id, 0, NULL)) return -1;
    for (size_t off = 0; off < n;) {
        unsigned short k = n - off > 32768 ? 32768 : (unsigned short)(n - off);
        if (isc_put_segment(st, &bh, k, p + off)) { isc_cancel_blob(st2, &bh); return -1; }
        off += k;
    }
    return isc_close_blob(st, &bh) ? -1 : 0;
}

static int get_blob(Stmt *s, ISC_QUAD *id, char **out, size_t *outn, ISC_STATUS *st)
{
    isc_blob_handle bh = 0;
    ISC_STATUS st2[20];
    size_t cap = 65536, n = 0;
    char *b;
    if (isc_open_blob2(st, &s->dbc->db, stmt_tr(s), &bh, id, 0, NULL)) return -1;
    b = malloc(cap);
    for (;;) {
        unsigned short got = 0;
        if (cap - n < 65535) b = realloc(b, cap *= 2);
        isc_get_segment(st, &bh, &got, 65535, b + n);
        if (st[1] == 0 || st[1] == isc_segment) { n += got; continue; }
        if (st[1] == isc_segstr_eof) break;
        isc_close_blob(st2, &bh);
        free(b);
        return -1;
    }
    isc_close_blob(st2, &bh);
    *out = b;
    *outn = n;
    return 0;
}

static int info_int(const char *p, int len) { return (int)isc_vax_integer(p, (short)len); }

static int stmt_type(Stmt *s, ISC_STATUS *st)
{
    char item = isc_info_sql_stmt_type, buf[16];
    if (isc_dsql_sql_info(st, &s->h, 1, &item, sizeof buf, buf)) return -1;
    return buf[0] == isc_info_sql_stmt_type ? info_int(buf + 3, info_int(buf + 1, 2)) : 0;
}

static SQLLEN affected_rows(Stmt *s)
{
    ISC_STATUS st[20];
    char item = isc_info_sql_records, buf[64];
    SQLLEN n = 0;
    if (isc_dsql_sql_info(st, &s->h, 1, &item, sizeof buf, buf) || buf[0] != isc_info_sql_records)
        return -1;
    for (char *p = buf + 3; p < buf + sizeof buf && *p != isc_info_end;) {
        int it = *p, len = info_int(p + 1, 2);
        if (it == isc_info_req_insert_count || it == isc_info_req_update_count || it == isc_info_req_delete_count)
            n += info_int(p + 3, len);
        p += 3 + len;
    }
    return n;
}

/* ---------------------------------------------------------------- type mapping */

static int fbtype(XSQLVAR *v) { return v->sqltype & ~1; }

static int is_null(XSQLVAR *v) { return fbtype(v) == FT_NULL || ((v->sqltype & 1) && *v->sqlind < 0); }

static SQLSMALLINT odbc_type(XSQLVAR *v)
{
    switch (fbtype(v)) {
    case FT_SHORT: return v->sqlscale ? SQL_NUMERIC : SQL_SMALLINT;
    case FT_LONG: return v->sqlscale ? SQL_NUMERIC : SQL_INTEGER;
    case FT_INT64: return v->sqlscale ? SQL_NUMERIC : SQL_BIGINT;
    case FT_FLOAT: return SQL_FLOAT;      /* Mono reads SQL_FLOAT as Double */
    case FT_DOUBLE: case FT_D_FLOAT: return SQL_DOUBLE;
    case FT_TIMESTAMP: return SQL_TYPE_TIMESTAMP;
    case FT_DATE: return SQL_TYPE_DATE;
    case FT_TIME: return SQL_TYPE_TIME;
    case FT_TEXT: return SQL_CHAR;
    case FT_BLOB: return v->sqlsubtype == 1 ? SQL_LONGVARCHAR : SQL_LONGVARBINARY;
    case FT_BOOLEAN: return SQL_BIT;
    default: return SQL_VARCHAR;
    }
}

static const char *type_name(XSQLVAR *v)
{
    switch (odbc_type(v)) {
    case SQL_NUMERIC: return "NUMERIC";
    case SQL_SMALLINT: return "SMALLINT";
    case SQL_INTEGER: return "INTEGER";
    case SQL_BIGINT: return "BIGINT";
    case SQL_FLOAT: return "FLOAT";
    case SQL_DOUBLE: return "DOUBLE PRECISION";
    case SQL_TYPE_TIMESTAMP: return "TIMESTAMP";
    case SQL_TYPE_DATE: return "DATE";
    case SQL_TYPE_TIME: return "TIME";
    case SQL_CHAR: return "CHAR";
    case SQL_LONGVARCHAR: case SQL_LONGVARBINARY: return "BLOB";
    case SQL_BIT: return "BOOLEAN";
    default: return "VARCHAR";
    }
}

static SQLLEN col_size(XSQLVAR *v)
{
    switch (fbtype(v)) {
    case FT_TEXT: case FT_VARYING: return v->sqllen;
    case FT_BLOB: return 2147483647;
    case FT_SHORT: return 5;
    case FT_LONG: return 10;
    case FT_INT64: return 18;
    case FT_FLOAT: return 7;
    case FT_DOUBLE: case FT_D_FLOAT: return 15;
    case FT_TIMESTAMP: return 24;
    case FT_DATE: return 10;
    case FT_TIME: return 13;
    default: return 1;
    }
}

/* numeric value of a column: returns 1 (integer *i with scale *sc), 0 (double *d), -1 not numeric */
static int num_val(XSQLVAR *v, long long *i, int *sc, double *d)
{
    *sc = v->sqlscale;
    switch (fbtype(v)) {
    case FT_SHORT: *i = *(short *)v->sqldata; return 1;
    case FT_LONG: *i = *(ISC_LONG *)v->sqldata; return 1;
    case FT_INT64: *i = *(ISC_INT64 *)v->sqldata; return 1;
    case FT_BOOLEAN: *i = *(unsigned char *)v->sqldata != 0; *sc = 0; return 1;
    case FT_FLOAT: {    /* print with float precision so 1.1f becomes 1.1, not 1.100000023841858 */
        char t[32];
        snprintf(t, sizeof t, "%.7g", *(float *)v->sqldata);
        *d = strtod(t, NULL);
        return 0;
    }
    case FT_DOUBLE: case FT_D_FLOAT: *d = *(double *)v->sqldata; return 0;
    case FT_TEXT: case FT_VARYING: {
        char t[64];
        int n = fbtype(v) == FT_TEXT ? v->sqllen : *(short *)v->sqldata;
        const char *p = fbtype(v) == FT_TEXT ? v->sqldata : v->sqldata + 2;
        if (n > 63) n = 63;
        memcpy(t, p, n);
        t[n] = 0;
        *d = strtod(t, NULL);
        return 0;
    }
    }
    return -1;
}

static void fmt_scaled(char *o, long long v, int scale)
{
    char dg[32];
    unsigned long long a = v < 0 ? 0ULL - (unsigned long long)v : (unsigned long long)v;
    int n = sprintf(dg, "%llu", a), sc = -scale;
    if (v < 0) *o++ = '-';
    if (scale >= 0) { o += sprintf(o, "%s", dg); while (scale-- > 0) *o++ = '0'; *o = 0; return; }
    if (n <= sc) {
        *o++ = '0'; *o++ = '.';
        for (int k = n; k < sc; k++) *o++ = '0';
        memcpy(o, dg, n); o += n;
    } else {
        memcpy(o, dg, n - sc); o += n - sc;
        *o++ = '.';
        memcpy(o, dg + n - sc, sc); o += sc;
    }
    *o = 0;
}

static void fmt_double(char *o, double d)
{
    sprintf(o, "%.15g", d);
    if (strtod(o, NULL) != d) sprintf(o, "%.17g", d);
}

/* date/time parts: returns 0 if the column is not a date/time type */
static int dt_val(XSQLVAR *v, struct tm *tm, unsigned *frac, int *has_d, int *has_t)
{
    memset(tm, 0, sizeof *tm);
    *frac = 0;
    *has_d = *has_t = 0;
    switch (fbtype(v)) {
    case FT_TIMESTAMP:
        isc_decode_timestamp((ISC_TIMESTAMP *)v->sqldata, tm);
        *frac = ((ISC_TIMESTAMP *)v->sqldata)->timestamp_time % 10000;
        *has_d = *has_t = 1;
        return 1;
    case FT_DATE:
        isc_decode_sql_date((ISC_DATE *)v->sqldata, tm);
        *has_d = 1;
        return 1;
    case FT_TIME:
        isc_decode_sql_time((ISC_TIME *)v->sqldata, tm);
        *frac = *(ISC_TIME *)v->sqldata % 10000;
        *has_t = 1;
        return 1;
    }
    return 0;
}

/* value as bytes: text in WIN1251 (or raw blob bytes); *dyn set when *p is malloc'd */
static int value_bytes(Stmt *s, XSQLVAR *v, char *tmp, char **p, size_t *n, int *dyn, ISC_STATUS *st)
{
    long long i;
    int sc, hd, ht;
    double d;
    struct tm tm;
    unsigned fr;
    *dyn = 0;
    switch (fbtype(v)) {
    case FT_TEXT: *p = v->sqldata; *n = v->sqllen; return 0;
    case FT_VARYING: *p = v->sqldata + 2; *n = *(unsigned short *)v->sqldata; return 0;
    case FT_BLOB:
        *dyn = 1;
        return get_blob(s, (ISC_QUAD *)v->sqldata, p, n, st);
    }
    *p = tmp;
    tmp[0] = 0;
    int k = num_val(v, &i, &sc, &d);
    if (k == 1) fmt_scaled(tmp, i, sc);
    else if (k == 0) fmt_double(tmp, d);
    else if (dt_val(v, &tm, &fr, &hd, &ht)) {
        char *o = tmp;
        if (hd) o += sprintf(o, "%04d-%02d-%02d", tm.tm_year + 1900, tm.tm_mon + 1, tm.tm_mday);
        if (hd && ht) *o++ = ' ';
        if (ht) o += sprintf(o, "%02d:%02d:%02d", tm.tm_hour, tm.tm_min, tm.tm_sec);
        if (ht && fr) sprintf(o, ".%04u", fr);
    }
    *n = strlen(tmp);
    return 0;
}

/* ---------------------------------------------------------------- env / connection */

API SQLAllocHandle(SQLSMALLINT type, SQLHANDLE in, SQLHANDLE *out)
{
    pthread_once(&cp_once, cp_init);
    switch (type) {
    case SQL_HANDLE_ENV:
        *out = calloc(1, sizeof(Env));
        return SQL_SUCCESS;
    case SQL_HANDLE_DBC: {
        Dbc *c = calloc(1, sizeof(Dbc));
        c->autocommit = 1;
        c->iso = SQL_TXN_READ_COMMITTED;
        pthread_mutex_init(&c->mu, NULL);
        *out = c;
        return SQL_SUCCESS;
    }
    case SQL_HANDLE_STMT: {
        Dbc *c = in;
        Stmt *s = calloc(1, sizeof(Stmt));
        s->dbc = c;
        s->rows = -1;
        pthread_mutex_lock(&c->mu);
        s->next = c->stmts;
        c->stmts = s;
        pthread_mutex_unlock(&c->mu);
        *out = s;
        return SQL_SUCCESS;
    }
    }
    return SQL_ERROR;
}

API SQLSetEnvAttr(SQLHENV h, SQLINTEGER attr, SQLPOINTER val, SQLINTEGER len) { return SQL_SUCCESS; }

API SQLGetEnvAttr(SQLHENV h, SQLINTEGER attr, SQLPOINTER val, SQLINTEGER buflen, SQLINTEGER *len)
{
    if (val) *(SQLINTEGER *)val = attr == SQL_ATTR_ODBC_VERSION ? SQL_OV_ODBC3 : 0;
    return SQL_SUCCESS;
}

/* value of key in "k1=v1;k2={v;2}" (case-insensitive key), or NULL */
static char *conn_value(const char *cs, size_t len, const char *const *keys, char *out, size_t outsz)
{
    const char *p = cs, *end = cs + len;
    while (p < end) {
        const char *k = p, *eq = memchr(p, '=', end - p);
        if (!eq) break;
        const char *v = eq + 1, *ve;
        if (v < end && *v == '{') { v++; ve = memchr(v, '}', end - v); if (!ve) ve = end; p = ve + 1; }
        else { ve = memchr(v, ';', end - v); if (!ve) ve = end; p = ve; }
        while (p < end && *p == ';') p++;
        while (k < eq && *k == ' ') k++;
        size_t kl = eq - k;
        while (kl && k[kl - 1] == ' ') kl--;
        for (int i = 0; keys[i]; i++)
            if (strlen(keys[i]) == kl && !strncasecmp(k, keys[i], kl)) {
                size_t n = ve - v < (long)outsz - 1 ? (size_t)(ve - v) : outsz - 1;
                memcpy(out, v, n);
                out[n] = 0;
                return out;
            }
    }
    return NULL;
}

static void dpb_add(char *dpb, int *n, char tag, const char *s)
{
    size_t l = strlen(s);
    if (l > 255) l = 255;
    dpb[(*n)++] = tag;
    dpb[(*n)++] = (char)l;
    memcpy(dpb + *n, s, l);
    *n += l;
}

API SQLDriverConnect(SQLHDBC hdbc, SQLHWND hwnd, SQLCHAR *in, SQLSMALLINT inlen, SQLCHAR *out,
                     SQLSMALLINT outmax, SQLSMALLINT *outlen, SQLUSMALLINT completion)
{
    static const char *const kdb[] = {"Database", "DBNAME", "DB", NULL};
    static const char *const kuser[] = {"User", "UID", "USERNAME", NULL};
    static const char *const kpwd[] = {"Password", "PWD", NULL};
    static const char *const krole[] = {"Role", NULL};
    Dbc *c = hdbc;
    ISC_STATUS st[20];
    char path[1024], user[256], pwd[256], role[256], dpb[1200];
    size_t len = inlen == SQL_NTS ? strlen((char *)in) : (size_t)inlen;
    int n = 0;
    diag_clear(&c->d);
    if (!conn_value((char *)in, len, kdb, path, sizeof path))
        return diag_set(&c->d, "08001", "Connection string has no Database=", SQL_ERROR);
    if (!conn_value((char *)in, len, kuser, user, sizeof user)) strcpy(user, "SYSDBA");
    if (!conn_value((char *)in, len, kpwd, pwd, sizeof pwd)) strcpy(pwd, "masterkey");
    dpb[n++] = isc_dpb_version1;
    dpb_add(dpb, &n, isc_dpb_user_name, user);
    dpb_add(dpb, &n, isc_dpb_password, pwd);
    dpb_add(dpb, &n, isc_dpb_lc_ctype, "WIN1251");
    if (conn_value((char *)in, len, krole, role, sizeof role)) dpb_add(dpb, &n, isc_dpb_sql_role_name, role);
    else role[0] = 0;
    snprintf(c->key, sizeof c->key, "%s\n%s\n%s\n%s", path, user, pwd, role);
    pthread_mutex_lock(&pool_mu);
    for (Pooled **p = &pool; *p; p = &(*p)->next)
        if (!strcmp((*p)->key, c->key)) {
            Pooled *hit = *p;
            *p = hit->next;
            c->db = hit->db;
            free(hit);
            break;
        }
    pthread_mutex_unlock(&pool_mu);
    if (!c->db && isc_attach_database(st, 0, path, &c->db, n, dpb)) {
        c->db = 0;
        diag_fb(&c->d, st);
        memcpy(c->d.state, "08001", 6);
        return SQL_ERROR;
    }
    if (out && outmax > 0) {
        char tmp[2048];
        snprintf(tmp, sizeof tmp, "%.*s", (int)len, (char *)in);
        out_str(tmp, out, outmax, outlen, 0);
    } else if (outlen) *outlen = len;
    return SQL_SUCCESS;
}

API SQLDisconnect(SQLHDBC hdbc)
{
    Dbc *c = hdbc;
    ISC_STATUS st[20];
    diag_clear(&c->d);
    pthread_mutex_lock(&c->mu);
    for (Stmt *s = c->stmts; s; s = s->next) stmt_release(s);
    pthread_mutex_unlock(&c->mu);
    end_tr(&c->tr, 0, st);
    Pooled *kept = c->db ? malloc(sizeof *kept) : NULL;
    if (kept) {
        kept->db = c->db;
        memcpy(kept->key, c->key, sizeof kept->key);
        pthread_mutex_lock(&pool_mu);
        kept->next = pool;
        pool = kept;
        pthread_mutex_unlock(&pool_mu);
    }
    c->db = 0;
    return SQL_SUCCESS;
}

API SQLSetConnectAttr(SQLHDBC hdbc, SQLINTEGER attr, SQLPOINTER val, SQLINTEGER len)
{
    Dbc *c = hdbc;
    ISC_STATUS st[20];
    diag_clear(&c->d);
    if (attr == SQL_ATTR_AUTOCOMMIT) {
        int on = (SQLULEN)val == SQL_AUTOCOMMIT_ON;
        if (on && !c->autocommit && c->tr && end_tr(&c->tr, 1, st)) return diag_fb(&c->d, st);
        c->autocommit = on;
    } else if (attr == SQL_ATTR_TXN_ISOLATION) c->iso = (int)(SQLULEN)val;
    return SQL_SUCCESS;
}

API SQLGetConnectAttr(SQLHDBC hdbc, SQLINTEGER attr, SQLPOINTER val, SQLINTEGER buflen, SQLINTEGER *len)
{
    Dbc *c = hdbc;
    SQLUINTEGER v = 0;
    if (attr == SQL_ATTR_AUTOCOMMIT) v = c->autocommit;
    else if (attr == SQL_ATTR_TXN_ISOLATION) v = c->iso;
    else if (attr == SQL_ATTR_CONNECTION_DEAD) v = c->db ? SQL_CD_FALSE : SQL_CD_TRUE;
    if (val) *(SQLUINTEGER *)val = v;
    if (len) *len = sizeof v;
    return SQL_SUCCESS;
}

API SQLEndTran(SQLSMALLINT type, SQLHANDLE h, SQLSMALLINT completion)
{
    ISC_STATUS st[20];
    if (type != SQL_HANDLE_DBC) return SQL_SUCCESS;
    Dbc *c = h;
    diag_clear(&c->d);
    if (end_tr(&c->tr, completion == SQL_COMMIT, st)) return diag_fb(&c->d, st);
    return SQL_SUCCESS;
}

API SQLGetInfo(SQLHDBC hdbc, SQLUSMALLINT type, SQLPOINTER val, SQLSMALLINT buflen, SQLSMALLINT *len)
{
    const char *s = NULL;
    SQLUINTEGER u = 0;
    int small = 0;
    switch (type) {
    case SQL_DRIVER_NAME: s = "libfbodbc.so"; break;
    case SQL_DRIVER_VER: s = "01.00.0000"; break;
    case SQL_DRIVER_ODBC_VER: s = "03.00"; break;
    case SQL_DBMS_NAME: s = "Firebird"; break;
    case SQL_DBMS_VER: s = "03.00.0000"; break;
    case SQL_IDENTIFIER_QUOTE_CHAR: s = "\""; break;
    case SQL_DATA_SOURCE_NAME: case SQL_SERVER_NAME: case SQL_DATABASE_NAME: case SQL_USER_NAME:
        s = ""; break;
    case SQL_CURSOR_COMMIT_BEHAVIOR: case SQL_CURSOR_ROLLBACK_BEHAVIOR: u = SQL_CB_CLOSE; small = 1; break;
    case SQL_TXN_CAPABLE: u = SQL_TC_ALL; small = 1; break;
    case SQL_MAX_CONCURRENT_ACTIVITIES: u = 0; small = 1; break;
    case SQL_GETDATA_EXTENSIONS: u = SQL_GD_ANY_COLUMN | SQL_GD_ANY_ORDER; break;
    case SQL_DEFAULT_TXN_ISOLATION: u = SQL_TXN_READ_COMMITTED; break;
    case SQL_TXN_ISOLATION_OPTION:
        u = SQL_TXN_READ_COMMITTED | SQL_TXN_REPEATABLE_READ | SQL_TXN_SERIALIZABLE; break;
    default:
        if (type >= SQL_CONVERT_BIGINT && type <= SQL_CONVERT_LONGVARBINARY) {
            /* what the server can cast between; no SQL_W* types (strings bind as VARCHAR) */
            u = SQL_CVT_CHAR | SQL_CVT_NUMERIC | SQL_CVT_DECIMAL | SQL_CVT_INTEGER | SQL_CVT_SMALLINT |
                SQL_CVT_FLOAT | SQL_CVT_DOUBLE | SQL_CVT_VARCHAR | SQL_CVT_LONGVARCHAR | SQL_CVT_BIGINT |
                SQL_CVT_DATE | SQL_CVT_TIME | SQL_CVT_TIMESTAMP | SQL_CVT_LONGVARBINARY | SQL_CVT_VARBINARY;
            break;
        }
        return diag_set(&((Dbc *)hdbc)->d, "HY096", "Information type not supported", SQL_ERROR);
    }
    if (s) return out_str(s, val, buflen, len, 0);
    if (small) { if (val) *(SQLUSMALLINT *)val = (SQLUSMALLINT)u; if (len) *len = sizeof(SQLUSMALLINT); }
    else { if (val) *(SQLUINTEGER *)val = u; if (len) *len = sizeof(SQLUINTEGER); }
    return SQL_SUCCESS;
}

/* ---------------------------------------------------------------- statements */

static void stmt_free(Stmt *s)
{
    Dbc *c = s->dbc;
    pthread_mutex_lock(&c->mu);
    for (Stmt **pp = &c->stmts; *pp; pp = &(*pp)->next)
        if (*pp == s) { *pp = s->next; break; }
    pthread_mutex_unlock(&c->mu);
    stmt_release(s);
    tmp_free(s);
    free(s->out); free(s->in); free(s->buf); free(s->par); free(s->gbuf);
    free(s);
}

API SQLFreeHandle(SQLSMALLINT type, SQLHANDLE h)
{
    if (type == SQL_HANDLE_STMT) stmt_free(h);
    else if (type == SQL_HANDLE_DBC) {
        Dbc *c = h;
        if (c->db) SQLDisconnect(c);
        pthread_mutex_destroy(&c->mu);
        free(c);
    } else free(h);
    return SQL_SUCCESS;
}

API SQLFreeStmt(SQLHSTMT h, SQLUSMALLINT opt)
{
    Stmt *s = h;
    if (opt == SQL_DROP) { stmt_free(s); return SQL_SUCCESS; }
    if (opt == SQL_CLOSE) close_cursor(s);
    else if (opt == SQL_RESET_PARAMS) s->npar = 0;
    return SQL_SUCCESS;
}

API SQLCloseCursor(SQLHSTMT h) { close_cursor(h); return SQL_SUCCESS; }

API SQLMoreResults(SQLHSTMT h) { close_cursor(h); return SQL_NO_DATA; }

API SQLSetStmtAttr(SQLHSTMT h, SQLINTEGER attr, SQLPOINTER val, SQLINTEGER len) { return SQL_SUCCESS; }

API SQLGetStmtAttr(SQLHSTMT h, SQLINTEGER attr, SQLPOINTER val, SQLINTEGER buflen, SQLINTEGER *len)
{
    Stmt *s = h;
    if (attr >= SQL_ATTR_APP_ROW_DESC && attr <= SQL_ATTR_IMP_PARAM_DESC) {
        if (val) *(SQLPOINTER *)val = &s->desc[attr - SQL_ATTR_APP_ROW_DESC];
        if (len) *len = sizeof(SQLPOINTER);
    } else {
        if (val) *(SQLULEN *)val = 0;
        if (len) *len = sizeof(SQLULEN);
    }
    return SQL_SUCCESS;
}

API SQLBindParameter(SQLHSTMT h, SQLUSMALLINT num, SQLSMALLINT io, SQLSMALLINT ctype, SQLSMALLINT sqltype,
                     SQLULEN colsize, SQLSMALLINT digits, SQLPOINTER ptr, SQLLEN buflen, SQLLEN *ind)
{
    Stmt *s = h;
    if (num < 1) return diag_set(&s->d, "07009", "Invalid parameter number", SQL_ERROR);
    if (num > s->npar) {
        s->par = realloc(s->par, num * sizeof(Param));
        memset(s->par + s->npar, 0, (num - s->npar) * sizeof(Param));
        s->npar = num;
    }
    Param *p = &s->par[num - 1];
    p->ctype = ctype;
    p->ptr = ptr;
    p->buflen = buflen;
    p->ind = ind;
    return SQL_SUCCESS;
}

/* describes a statement's parameters or columns into *d, growing it to the count Firebird gives */
static int describe(ISC_STATUS *st, isc_stmt_handle *h, XSQLDA **d, int n,
                    ISC_STATUS ISC_EXPORT (*fn)(ISC_STATUS *, isc_stmt_handle *, unsigned short, XSQLDA *))
{
    if (!*d) *d = sqlda(n);
    if (fn(st, h, 1, *d)) return -1;
    if ((*d)->sqld > (*d)->sqln) {
        n = (*d)->sqld;
        free(*d);
        *d = sqlda(n);
        if (fn(st, h, 1, *d)) return -1;
    }
    return 0;
}

/* fill the input XSQLDA from the bound parameters; 0 ok, -1 Firebird error in st, -2 diag set */
static int bind_params(Stmt *s, ISC_STATUS *st)
{
    if (describe(st, &s->h, &s->in, 8, isc_dsql_describe_bind)) return -1;
    for (int i = 0; i < s->in->sqld; i++) {
        XSQLVAR *v = &s->in->sqlvar[i];
        Param *p = i < s->npar ? &s->par[i] : NULL;
        if (!p || !p->ctype) { diag_set(&s->d, "07002", "Parameter not bound", 0); return -2; }
        SQLLEN ind = p->ind ? *p->ind : SQL_NTS;
        int target = fbtype(v);
        v->sqlind = tmp_alloc(s, sizeof(short));
        *v->sqlind = 0;
        if (ind == SQL_NULL_DATA || !p->ptr) {
            *v->sqlind = -1;
            v->sqltype = target | 1;
            v->sqldata = tmp_alloc(s, v->sqllen + 2);
            continue;
        }
        char *b = NULL;
        size_t n = 0;
        switch (p->ctype) {
        case SQL_C_CHAR:
            b = utf8_to_cp(p->ptr, ind == SQL_NTS ? strlen(p->ptr) : (size_t)ind, &n);
            break;
        case SQL_C_WCHAR: {
            size_t cu = 0;
            if (ind == SQL_NTS) while (((SQLWCHAR *)p->ptr)[cu]) cu++;
            else cu = ind / sizeof(SQLWCHAR);
            b = w_to_cp(p->ptr, cu, &n);
            break;
        }
        case SQL_C_BINARY:
            n = ind >= 0 ? (size_t)ind : (size_t)p->buflen;
            b = tmp_alloc(s, n);
            memcpy(b, p->ptr, n);
            break;
        }
        if (b) {
            if (p->ctype != SQL_C_BINARY) {   /* keep converted text in scratch memory */
                char *t = tmp_alloc(s, n + 1);
                memcpy(t, b, n + 1);
                free(b);
                b = t;
            }
            if (target == FT_BLOB) {
                v->sqldata = tmp_alloc(s, sizeof(ISC_QUAD));
                if (put_blob(s, b, n, (ISC_QUAD *)v->sqldata, st)) return -1;
                v->sqltype = FT_BLOB | 1;
            } else {
                v->sqltype = FT_TEXT | 1;
                v->sqlsubtype = p->ctype == SQL_C_BINARY ? 1 /* OCTETS */ : CS_WIN1251;
                v->sqlscale = 0;
                v->sqllen = n;
                v->sqldata = b;
            }
            continue;
        }
        v->sqlscale = 0;
        v->sqlsubtype = 0;
        switch (p->ctype) {
        case SQL_C_SLONG: case SQL_C_LONG: case SQL_C_ULONG:
            v->sqltype = FT_INT64 | 1; v->sqllen = 8;
            v->sqldata = tmp_alloc(s, 8);
            *(ISC_INT64 *)v->sqldata = p->ctype == SQL_C_ULONG ? *(SQLUINTEGER *)p->ptr : *(SQLINTEGER *)p->ptr;
            break;
        case SQL_C_SSHORT: case SQL_C_SHORT: case SQL_C_USHORT:
            v->sqltype = FT_LONG | 1; v->sqllen = 4;
            v->sqldata = tmp_alloc(s, 4);
            *(ISC_LONG *)v->sqldata = p->ctype == SQL_C_USHORT ? *(SQLUSMALLINT *)p->ptr : *(SQLSMALLINT *)p->ptr;
            break;
        case SQL_C_SBIGINT: case SQL_C_UBIGINT:
            v->sqltype = FT_INT64 | 1; v->sqllen = 8;
            v->sqldata = tmp_alloc(s, 8);
            memcpy(v->sqldata, p->ptr, 8);
            break;
        case SQL_C_BIT: case SQL_C_UTINYINT: case SQL_C_STINYINT: case SQL_C_TINYINT:
            v->sqltype = FT_SHORT | 1; v->sqllen = 2;
            v->sqldata = tmp_alloc(s, 2);
            *(short *)v->sqldata = p->ctype == SQL_C_UTINYINT || p->ctype == SQL_C_BIT
                ? *(unsigned char *)p->ptr : *(signed char *)p->ptr;
            break;
        case SQL_C_DOUBLE: case SQL_C_FLOAT:
            v->sqltype = FT_DOUBLE | 1; v->sqllen = 8;
            v->sqldata = tmp_alloc(s, 8);
            *(double *)v->sqldata = p->ctype == SQL_C_FLOAT ? *(float *)p->ptr : *(double *)p->ptr;
            break;
        case SQL_C_TYPE_TIMESTAMP: case SQL_C_TIMESTAMP: case SQL_C_TYPE_DATE: case SQL_C_DATE: {
            int ts = p->ctype == SQL_C_TYPE_TIMESTAMP || p->ctype == SQL_C_TIMESTAMP;
            SQL_TIMESTAMP_STRUCT *t = p->ptr;
            struct tm tm = {0};
            tm.tm_year = t->year - 1900; tm.tm_mon = t->month - 1; tm.tm_mday = t->day;
            if (ts) { tm.tm_hour = t->hour; tm.tm_min = t->minute; tm.tm_sec = t->second; }
            ISC_TIMESTAMP *x = tmp_alloc(s, sizeof *x);
            isc_encode_timestamp(&tm, x);
            if (ts) x->timestamp_time += t->fraction / 100000;
            v->sqltype = FT_TIMESTAMP | 1; v->sqllen = sizeof *x;
            v->sqldata = (char *)x;
            break;
        }
        default:
            diag_set(&s->d, "HYC00", "Parameter C type not supported by this driver", 0);
            return -2;
        }
    }
    return 0;
}

static int describe_out(Stmt *s, ISC_STATUS *st)
{
    if (describe(st, &s->h, &s->out, 16, isc_dsql_describe)) return -1;
    size_t total = 0;
    for (int i = 0; i < s->out->sqld; i++)
        total += ((s->out->sqlvar[i].sqllen + 2 + 7) & ~7) + 8;
    free(s->buf);
    s->buf = malloc(total + 8);
    char *p = s->buf;
    for (int i = 0; i < s->out->sqld; i++) {
        XSQLVAR *v = &s->out->sqlvar[i];
        v->sqldata = p;
        p += (v->sqllen + 2 + 7) & ~7;
        v->sqlind = (short *)p;
        p += 8;
    }
    s->ncols = s->out->sqld;
    return 0;
}

API SQLExecDirect(SQLHSTMT h, SQLCHAR *text, SQLINTEGER len)
{
    Stmt *s = h;
    Dbc *c = s->dbc;
    ISC_STATUS st[20];
    size_t n;
    int rc, type;
    diag_clear(&s->d);
    close_cursor(s);
    s->ncols = 0;
    s->eof = 0;
    s->rows = -1;
    char *sql = utf8_to_cp((char *)text, len == SQL_NTS ? strlen((char *)text) : (size_t)len, &n);
    if (n > 65535) { free(sql); return diag_set(&s->d, "42000", "SQL text longer than 64 KB", SQL_ERROR); }
    s->own = c->autocommit;
    rc = -1;
    if (start_tr(c, stmt_tr(s), s->own ? SQL_TXN_READ_COMMITTED : c->iso, st)) goto fail;
    if (!s->h && isc_dsql_allocate_statement(st, &c->db, &s->h)) goto fail;
    if (isc_dsql_prepare(st, stmt_tr(s), &s->h, (unsigned short)n, sql, 3, NULL)) goto fail;
    if (describe_out(s, st) || (type = stmt_type(s, st)) < 0) goto fail;
    if ((rc = bind_params(s, st))) goto fail;
    rc = -1;
    if (type == isc_info_sql_stmt_select || type == isc_info_sql_stmt_select_for_upd) {
        if (isc_dsql_execute(st, stmt_tr(s), &s->h, 1, s->in)) goto fail;
        s->open = 1;
    } else if (s->ncols) {   /* EXECUTE PROCEDURE with outputs: one row */
        if (isc_dsql_execute2(st, stmt_tr(s), &s->h, 1, s->in, s->out)) goto fail;
        s->open = s->single = 1;
    } else {
        if (isc_dsql_execute(st, stmt_tr(s), &s->h, 1, s->in)) goto fail;
        s->rows = affected_rows(s);
        if (s->own && end_tr(&s->tr, 1, st)) goto fail;
    }
    free(sql);
    tmp_free(s);
    return SQL_SUCCESS;
fail:
    free(sql);
    tmp_free(s);
    if (rc == -1) diag_fb(&s->d, st);
    s->ncols = 0;
    s->open = s->single = 0;
    if (s->own) end_tr(&s->tr, 0, st);
    return SQL_ERROR;
}

API SQLNumResultCols(SQLHSTMT h, SQLSMALLINT *n) { *n = ((Stmt *)h)->ncols; return SQL_SUCCESS; }

API SQLRowCount(SQLHSTMT h, SQLLEN *n) { *n = ((Stmt *)h)->rows; return SQL_SUCCESS; }

API SQLFetch(SQLHSTMT h)
{
    Stmt *s = h;
    ISC_STATUS st[20];
    diag_clear(&s->d);
    s->gcol = 0;
    if (!s->open) {
        if (s->eof) return SQL_NO_DATA;
        return diag_set(&s->d, "24000", "Invalid cursor state", SQL_ERROR);
    }
    if (s->single) {
        if (s->single++ == 1) return SQL_SUCCESS;
        close_cursor(s);
        return SQL_NO_DATA;
    }
    ISC_STATUS r = isc_dsql_fetch(st, &s->h, 1, s->out);
    if (r == 0) return SQL_SUCCESS;
    if (r == 100) { close_cursor(s); return SQL_NO_DATA; }
    diag_fb(&s->d, st);
    close_cursor(s);
    return SQL_ERROR;
}

API SQLColAttribute(SQLHSTMT h, SQLUSMALLINT col, SQLUSMALLINT field, SQLPOINTER cbuf, SQLSMALLINT buflen,
                    SQLSMALLINT *slen, SQLLEN *num)
{
    Stmt *s = h;
    diag_clear(&s->d);
    if (field == SQL_DESC_COUNT || field == SQL_COLUMN_COUNT) { if (num) *num = s->ncols; return SQL_SUCCESS; }
    if (col < 1 || col > s->ncols) return diag_set(&s->d, "07009", "Invalid descriptor index", SQL_ERROR);
    XSQLVAR *v = &s->out->sqlvar[col - 1];
    const char *str = NULL;
    char name[100];
    SQLLEN val = 0;
    switch (field) {
    case SQL_DESC_NAME: case SQL_COLUMN_NAME: case SQL_DESC_LABEL:
        cp_to_utf8(v->aliasname, v->aliasname_length, name); str = name; break;
    case SQL_DESC_BASE_COLUMN_NAME:
        cp_to_utf8(v->sqlname, v->sqlname_length, name); str = name; break;
    case SQL_DESC_TABLE_NAME: case SQL_DESC_BASE_TABLE_NAME:
        cp_to_utf8(v->relname, v->relname_length, name); str = name; break;
    case SQL_DESC_SCHEMA_NAME: case SQL_DESC_CATALOG_NAME: case SQL_DESC_LITERAL_PREFIX:
    case SQL_DESC_LITERAL_SUFFIX: case SQL_DESC_LOCAL_TYPE_NAME:
        str = ""; break;
    case SQL_DESC_TYPE_NAME: str = type_name(v); break;
    case SQL_DESC_CONCISE_TYPE: val = odbc_type(v); break;
    case SQL_DESC_TYPE: val = odbc_type(v);
        if (val == SQL_TYPE_DATE || val == SQL_TYPE_TIME || val == SQL_TYPE_TIMESTAMP) val = SQL_DATETIME;
        break;
    case SQL_DESC_UNSIGNED: case SQL_DESC_AUTO_UNIQUE_VALUE: case SQL_DESC_CASE_SENSITIVE:
    case SQL_DESC_FIXED_PREC_SCALE: val = SQL_FALSE; break;
    case SQL_DESC_NULLABLE: val = (v->sqltype & 1) ? SQL_NULLABLE : SQL_NO_NULLS; break;
    case SQL_DESC_UPDATABLE: val = SQL_ATTR_READWRITE_UNKNOWN; break;
    case SQL_DESC_SEARCHABLE: val = SQL_PRED_SEARCHABLE; break;
    case SQL_DESC_SCALE: case SQL_COLUMN_SCALE: val = -v->sqlscale; break;
    case SQL_DESC_LENGTH: case SQL_DESC_PRECISION: case SQL_DESC_DISPLAY_SIZE: case SQL_DESC_OCTET_LENGTH:
    case SQL_COLUMN_LENGTH: case SQL_COLUMN_PRECISION:
        val = col_size(v); break;
    default:
        return diag_set(&s->d, "HY091", "Invalid descriptor field identifier", SQL_ERROR);
    }
    if (str) return out_str(str, cbuf, buflen, slen, 0);
    if (num) *num = val;
    return SQL_SUCCESS;
}

/* piecewise text/binary output (ODBC SQLGetData rules: indicator = bytes left before this call) */
static SQLRETURN get_piece(Stmt *s, int col, SQLSMALLINT ctype, SQLPOINTER ptr, SQLLEN buflen, SQLLEN *ind)
{
    XSQLVAR *v = &s->out->sqlvar[col - 1];
    ISC_STATUS st[20];
    if (s->gcol != col) {
        char tmp[64], *p;
        size_t n;
        int dyn;
        free(s->gbuf);
        s->gbuf = NULL;
        s->gcol = col;
        s->goff = s->gdone = 0;
        if (value_bytes(s, v, tmp, &p, &n, &dyn, st)) { s->gcol = 0; return diag_fb(&s->d, st); }
        if (ctype == SQL_C_WCHAR) {
            SQLWCHAR *w = malloc(n * sizeof(SQLWCHAR) + 2);
            for (size_t i = 0; i < n; i++) w[i] = cp2u[(unsigned char)p[i]];
            s->gbuf = (char *)w;
            s->glen = n * sizeof(SQLWCHAR);
        } else if (ctype == SQL_C_CHAR) {
            s->gbuf = malloc(n * 3 + 1);
            s->glen = cp_to_utf8(p, n, s->gbuf);
        } else {
            s->gbuf = malloc(n + 1);
            memcpy(s->gbuf, p, n);
            s->glen = n;
        }
        if (dyn) free(p);
    } else if (s->gdone) return SQL_NO_DATA;
    size_t unit = ctype == SQL_C_WCHAR ? sizeof(SQLWCHAR) : ctype == SQL_C_CHAR ? 1 : 0;
    size_t rem = s->glen - s->goff, room = buflen > (SQLLEN)unit ? buflen - unit : 0;
    if (unit == 2) room &= ~(size_t)1;
    size_t k = rem < room ? rem : room;
    if (ptr && buflen > 0) {
        memcpy(ptr, s->gbuf + s->goff, k);
        if (unit && (size_t)buflen >= unit) memset((char *)ptr + k, 0, unit);
    } else k = 0;
    if (ind) *ind = rem;
    s->goff += k;
    if (k < rem) return diag_set(&s->d, "01004", "String data, right truncated", SQL_SUCCESS_WITH_INFO);
    s->gdone = 1;
    return SQL_SUCCESS;
}

API SQLGetData(SQLHSTMT h, SQLUSMALLINT col, SQLSMALLINT ctype, SQLPOINTER ptr, SQLLEN buflen, SQLLEN *ind)
{
    Stmt *s = h;
    diag_clear(&s->d);
    if (!s->open) return diag_set(&s->d, "24000", "Invalid cursor state", SQL_ERROR);
    if (col < 1 || col > s->ncols) return diag_set(&s->d, "07009", "Invalid descriptor index", SQL_ERROR);
    XSQLVAR *v = &s->out->sqlvar[col - 1];
    if (is_null(v)) {
        if (s->gcol == col) return SQL_NO_DATA;
        s->gcol = col;
        s->gdone = 1;
        if (!ind) return diag_set(&s->d, "22002", "Indicator variable required but not supplied", SQL_ERROR);
        *ind = SQL_NULL_DATA;
        return SQL_SUCCESS;
    }
    if (ctype == SQL_C_DEFAULT) {
        switch (odbc_type(v)) {
        case SQL_SMALLINT: ctype = SQL_C_SSHORT; break;
        case SQL_INTEGER: ctype = SQL_C_SLONG; break;
        case SQL_FLOAT: case SQL_DOUBLE: ctype = SQL_C_DOUBLE; break;
        case SQL_TYPE_TIMESTAMP: ctype = SQL_C_TYPE_TIMESTAMP; break;
        case SQL_TYPE_DATE: ctype = SQL_C_TYPE_DATE; break;
        case SQL_TYPE_TIME: ctype = SQL_C_TYPE_TIME; break;
        case SQL_LONGVARBINARY: ctype = SQL_C_BINARY; break;
        default: ctype = SQL_C_CHAR;
        }
    }
    if (ctype == SQL_C_CHAR || ctype == SQL_C_WCHAR || ctype == SQL_C_BINARY)
        return get_piece(s, col, ctype, ptr, buflen, ind);

    long long i;
    int sc, hd, ht;
    double d;
    struct tm tm;
    unsigned fr;
    int k = num_val(v, &i, &sc, &d);
    if (k == 1) {
        double p10 = 1;
        for (int j = sc; j < 0; j++) p10 *= 10;
        if (sc < 0) { d = (double)i / p10; i /= (long long)p10; }
        else d = (double)i;
    } else if (k == 0) i = (long long)d;
    SQLLEN size;
    switch (ctype) {
    case SQL_C_SLONG: case SQL_C_LONG: case SQL_C_ULONG:
        if (k < 0) goto bad;
        *(SQLINTEGER *)ptr = (SQLINTEGER)i; size = 4; break;
    case SQL_C_SSHORT: case SQL_C_SHORT: case SQL_C_USHORT:
        if (k < 0) goto bad;
        *(SQLSMALLINT *)ptr = (SQLSMALLINT)i; size = 2; break;
    case SQL_C_SBIGINT: case SQL_C_UBIGINT:
        if (k < 0) goto bad;
        *(SQLBIGINT *)ptr = i; size = 8; break;
    case SQL_C_BIT: case SQL_C_UTINYINT: case SQL_C_STINYINT: case SQL_C_TINYINT:
        if (k < 0) goto bad;
        *(unsigned char *)ptr = ctype == SQL_C_BIT ? i != 0 : (unsigned char)i; size = 1; break;
    case SQL_C_DOUBLE:
        if (k < 0) goto bad;
        *(double *)ptr = d; size = 8; break;
    case SQL_C_FLOAT:
        if (k < 0) goto bad;
        *(float *)ptr = (float)d; size = 4; break;
    case SQL_C_TYPE_TIMESTAMP: case SQL_C_TIMESTAMP: {
        if (!dt_val(v, &tm, &fr, &hd, &ht)) goto bad;
        SQL_TIMESTAMP_STRUCT *t = ptr;
        t->year = tm.tm_year + 1900; t->month = tm.tm_mon + 1; t->day = tm.tm_mday;
        t->hour = tm.tm_hour; t->minute = tm.tm_min; t->second = tm.tm_sec;
        t->fraction = fr * 100000;
        if (!hd) { t->year = 1900; t->month = 1; t->day = 1; }
        size = sizeof *t;
        break;
    }
    case SQL_C_TYPE_DATE: case SQL_C_DATE: {
        if (!dt_val(v, &tm, &fr, &hd, &ht) || !hd) goto bad;
        SQL_DATE_STRUCT *t = ptr;
        t->year = tm.tm_year + 1900; t->month = tm.tm_mon + 1; t->day = tm.tm_mday;
        size = sizeof *t;
        break;
    }
    case SQL_C_TYPE_TIME: case SQL_C_TIME: {
        if (!dt_val(v, &tm, &fr, &hd, &ht) || !ht) goto bad;
        SQL_TIME_STRUCT *t = ptr;
        t->hour = tm.tm_hour; t->minute = tm.tm_min; t->second = tm.tm_sec;
        size = sizeof *t;
        break;
    }
    default:
        goto bad;
    }
    if (ind) *ind = size;
    return SQL_SUCCESS;
bad:
    return diag_set(&s->d, "07006", "Restricted data type attribute violation", SQL_ERROR);
}

/* ---------------------------------------------------------------- diagnostics */

API SQLGetDiagRec(SQLSMALLINT type, SQLHANDLE h, SQLSMALLINT rec, SQLCHAR *state, SQLINTEGER *native,
                  SQLCHAR *msg, SQLSMALLINT buflen, SQLSMALLINT *len)
{
    Diag *d = diag_of(type, h);
    if (!d) return SQL_INVALID_HANDLE;
    if (rec != 1 || !d->has) return SQL_NO_DATA;
    if (state) memcpy(state, d->state, 6);
    if (native) *native = d->native;
    return out_str(d->msg, msg, buflen, len, 0);
}

API SQLGetDiagField(SQLSMALLINT type, SQLHANDLE h, SQLSMALLINT rec, SQLSMALLINT field, SQLPOINTER val,
                    SQLSMALLINT buflen, SQLSMALLINT *len)
{
    Diag *d = diag_of(type, h);
    if (!d) return SQL_INVALID_HANDLE;
    if (rec == 0) {
        if (field == SQL_DIAG_NUMBER) { *(SQLINTEGER *)val = d->has; return SQL_SUCCESS; }
        if (field == SQL_DIAG_ROW_COUNT && type == SQL_HANDLE_STMT) { *(SQLLEN *)val = ((Stmt *)h)->rows; return SQL_SUCCESS; }
        return SQL_ERROR;
    }
    if (rec != 1 || !d->has) return SQL_NO_DATA;
    switch (field) {
    case SQL_DIAG_SQLSTATE: return out_str(d->state, val, buflen, len, 0);
    case SQL_DIAG_MESSAGE_TEXT: return out_str(d->msg, val, buflen, len, 0);
    case SQL_DIAG_NATIVE: *(SQLINTEGER *)val = d->native; return SQL_SUCCESS;
    case SQL_DIAG_CLASS_ORIGIN: case SQL_DIAG_SUBCLASS_ORIGIN: return out_str("ODBC 3.0", val, buflen, len, 0);
    case SQL_DIAG_CONNECTION_NAME: case SQL_DIAG_SERVER_NAME: return out_str("", val, buflen, len, 0);
    }
    return SQL_ERROR;
}

API SQLError(SQLHENV env, SQLHDBC dbc, SQLHSTMT stmt, SQLCHAR *state, SQLINTEGER *native, SQLCHAR *msg,
             SQLSMALLINT buflen, SQLSMALLINT *len)
{
    Diag *d = stmt ? &((Stmt *)stmt)->d : dbc ? &((Dbc *)dbc)->d : env ? &((Env *)env)->d : NULL;
    if (!d || !d->has) return SQL_NO_DATA;
    if (state) memcpy(state, d->state, 6);
    if (native) *native = d->native;
    SQLRETURN rc = out_str(d->msg, msg, buflen, len, 0);
    d->has = 0;    /* SQLError consumes the record */
    return rc;
}
