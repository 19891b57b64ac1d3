/* Stand-in for the Windows kernel32 INI functions (GetPrivateProfileString[A], GetPrivateProfileInt) under Mono,
 * mapped by <dllmap dll="KERNEL32.DLL">; it reads the INI file for real: section and key names match case-insensitively.
 * Encoding: the DllImports use the default ANSI charset, which Mono on Linux marshals as UTF-8, and the callers decode
 * the section list with Encoding.Default (UTF-8 under Mono). So the file (MenuLauncher.ini, with Japanese product
 * names) is taken as UTF-8 and its bytes are passed through unchanged (a leading UTF-8 BOM is skipped). */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

/* Opens the file; the callers build Windows paths, so '\' becomes '/' (MONO_IOMAP does not reach native code). */
static FILE *open_ini(const char *name)
{
    char *path;
    char *p;
    FILE *f;

    if (name == NULL)
        return NULL;
    path = strdup(name);
    for (p = path; *p; p++)
        if (*p == '\\')
            *p = '/';
    f = fopen(path, "r");
    free(path);
    return f;
}

/* Cuts surrounding blanks (and the CR of CRLF lines) in place. */
static char *trim(char *s)
{
    char *e;

    while (isspace((unsigned char)*s))
        s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1]))
        *--e = '\0';
    return s;
}

/* Copies text into buf of size bytes, cut at a whole UTF-8 character to fit with its NUL; returns the bytes copied. */
static unsigned int copy_out(char *buf, unsigned int size, const char *text)
{
    unsigned int n = strlen(text);

    if (size == 0)
        return 0;
    if (n > size - 1) {
        n = size - 1;
        while (n > 0 && ((unsigned char)text[n] & 0xC0) == 0x80)
            n--;
    }
    memcpy(buf, text, n);
    buf[n] = '\0';
    return n;
}

/* Finds the value of key in section; returns a malloc'd string, or NULL when the file, section or key is missing. */
static char *find_value(const char *section, const char *key, const char *file)
{
    FILE *f = open_ini(file);
    char *line = NULL;
    size_t cap = 0;
    int in_section = 0;
    int first = 1;
    char *found = NULL;

    if (f == NULL)
        return NULL;
    while (found == NULL && getline(&line, &cap, f) != -1) {
        char *s = line;
        char *eq;

        if (first && strncmp(s, "\xEF\xBB\xBF", 3) == 0)
            s += 3;
        first = 0;
        s = trim(s);
        if (*s == '[') {
            char *end = strchr(s, ']');
            if (end != NULL)
                *end = '\0';
            in_section = strcasecmp(trim(s + 1), section) == 0;
        } else if (in_section && *s != ';' && (eq = strchr(s, '=')) != NULL) {
            char *value;
            size_t n;

            *eq = '\0';
            if (strcasecmp(trim(s), key) != 0)
                continue;
            value = trim(eq + 1);
            n = strlen(value);
            /* A value in matching quotes comes back without them, as on Windows. */
            if (n >= 2 && (value[0] == '"' || value[0] == '\'') && value[n - 1] == value[0]) {
                value[n - 1] = '\0';
                value++;
            }
            found = strdup(value);
        }
    }
    free(line);
    fclose(f);
    return found;
}

/* Writes every section name, each ended by NUL, the list ended by a second NUL; returns the length without that
 * last NUL. A list that does not fit ends in a cut name and two NULs and returns size - 2, as on Windows. */
static unsigned int list_sections(char *buf, unsigned int size, const char *file)
{
    FILE *f = open_ini(file);
    char *line = NULL;
    size_t cap = 0;
    unsigned int used = 0;
    int first = 1;

    if (size < 2) {
        if (size == 1)
            buf[0] = '\0';
        if (f != NULL)
            fclose(f);
        return 0;
    }
    if (f != NULL) {
        while (getline(&line, &cap, f) != -1) {
            char *s = line;
            char *end;
            unsigned int n;

            if (first && strncmp(s, "\xEF\xBB\xBF", 3) == 0)
                s += 3;
            first = 0;
            s = trim(s);
            if (*s != '[' || (end = strchr(s, ']')) == NULL)
                continue;
            *end = '\0';
            s = trim(s + 1);
            n = strlen(s);
            if (used + n + 2 > size) {
                if (used < size - 2)
                    memcpy(buf + used, s, size - 2 - used);
                buf[size - 2] = '\0';
                buf[size - 1] = '\0';
                free(line);
                fclose(f);
                return size - 2;
            }
            memcpy(buf + used, s, n + 1);
            used += n + 1;
        }
        free(line);
        fclose(f);
    }
    buf[used] = '\0';
    if (used == 0)
        buf[1] = '\0';
    return used;
}

/* Only what the callers use: a null section lists the section names; otherwise section and key give the value,
 * or lpDefault when either is missing. Returns the bytes written without the terminating NUL. */
unsigned int GetPrivateProfileStringA(const char *lpAppName, const char *lpKeyName, const char *lpDefault,
                                      char *lpReturnedString, unsigned int nSize, const char *lpFileName)
{
    char *value;
    unsigned int n;

    if (lpAppName == NULL)
        return list_sections(lpReturnedString, nSize, lpFileName);
    value = lpKeyName != NULL ? find_value(lpAppName, lpKeyName, lpFileName) : NULL;
    n = copy_out(lpReturnedString, nSize, value != NULL ? value : (lpDefault != NULL ? lpDefault : ""));
    free(value);
    return n;
}

unsigned int GetPrivateProfileString(const char *lpAppName, const char *lpKeyName, const char *lpDefault,
                                     char *lpReturnedString, unsigned int nSize, const char *lpFileName)
{
    return GetPrivateProfileStringA(lpAppName, lpKeyName, lpDefault, lpReturnedString, nSize, lpFileName);
}

/* The leading decimal number of the value (0 when it has none); nDefault when the key is missing or empty. */
unsigned int GetPrivateProfileInt(const char *lpAppName, const char *lpKeyName, int nDefault, const char *lpFileName)
{
    char *value = lpAppName != NULL && lpKeyName != NULL ? find_value(lpAppName, lpKeyName, lpFileName) : NULL;
    int n = nDefault;

    if (value != NULL && *value != '\0')
        n = (int)strtol(value, NULL, 10);
    free(value);
    return (unsigned int)n;
}
