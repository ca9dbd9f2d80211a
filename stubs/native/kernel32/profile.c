/* Stand-in for the KERNEL32.DLL profile-string functions that the configuration utility (002)
 * calls on elbenor.ini: GetPrivateProfileIntA/W and WritePrivateProfileStringA/W, reading and
 * rewriting the ini file itself. Strings arrive as UTF-8 (Mono marshals CharSet.Auto as ANSI
 * here); Windows path separators in the file name are read as '/'. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define MAX_LINES 4096
#define MAX_LINE 1024

typedef struct {
    char *lines[MAX_LINES];
    int count;
} profile_file;

static void to_unix_path(const char *in, char *out, size_t size)
{
    size_t i;
    for (i = 0; in[i] && i + 1 < size; i++)
        out[i] = in[i] == '\\' ? '/' : in[i];
    out[i] = 0;
}

static void load(const char *filename, profile_file *f)
{
    char path[4096], buf[MAX_LINE];
    FILE *fp;
    f->count = 0;
    to_unix_path(filename, path, sizeof path);
    fp = fopen(path, "r");
    if (!fp)
        return;
    while (f->count < MAX_LINES && fgets(buf, sizeof buf, fp)) {
        buf[strcspn(buf, "\r\n")] = 0;
        f->lines[f->count++] = strdup(buf);
    }
    fclose(fp);
}

static int save(const char *filename, profile_file *f)
{
    char path[4096];
    FILE *fp;
    int i;
    to_unix_path(filename, path, sizeof path);
    fp = fopen(path, "w");
    if (!fp)
        return 0;
    for (i = 0; i < f->count; i++)
        fprintf(fp, "%s\r\n", f->lines[i]);
    return fclose(fp) == 0;
}

static void release(profile_file *f)
{
    int i;
    for (i = 0; i < f->count; i++)
        free(f->lines[i]);
    f->count = 0;
}

static const char *skip_space(const char *s)
{
    while (*s && isspace((unsigned char)*s))
        s++;
    return s;
}

/* Name of the section a "[name]" line opens (copied into out), or 0 when the line opens none. */
static int section_name(const char *line, char *out, size_t size)
{
    const char *s = skip_space(line), *end;
    size_t n;
    if (*s != '[' || !(end = strchr(s, ']')))
        return 0;
    s = skip_space(s + 1);
    while (end > s && isspace((unsigned char)end[-1]))
        end--;
    n = (size_t)(end - s) < size - 1 ? (size_t)(end - s) : size - 1;
    memcpy(out, s, n);
    out[n] = 0;
    return 1;
}

/* Whether "key=value" on this line has the given key (case-insensitive); sets *value. */
static int key_matches(const char *line, const char *key, const char **value)
{
    const char *s = skip_space(line), *eq = strchr(s, '='), *end;
    if (!eq || *s == ';')
        return 0;
    end = eq;
    while (end > s && isspace((unsigned char)end[-1]))
        end--;
    if ((size_t)(end - s) != strlen(key) || strncasecmp(s, key, (size_t)(end - s)) != 0)
        return 0;
    *value = skip_space(eq + 1);
    return 1;
}

/* Index of the section's header line, or -1; *last is the last line belonging to it. */
static int find_section(profile_file *f, const char *app, int *last)
{
    char name[MAX_LINE];
    int i, start = -1;
    for (i = 0; i < f->count; i++) {
        if (!section_name(f->lines[i], name, sizeof name))
            continue;
        if (start >= 0)
            break;
        if (strcasecmp(name, app) == 0)
            start = i;
    }
    *last = i - 1;
    return start;
}

unsigned int GetPrivateProfileIntA(const char *app, const char *key, int def, const char *filename)
{
    profile_file f;
    const char *value;
    int start, last, i;
    long result = def;
    if (!app || !key || !filename)
        return (unsigned int)def;
    load(filename, &f);
    start = find_section(&f, app, &last);
    for (i = start + 1; start >= 0 && i <= last; i++) {
        if (key_matches(f.lines[i], key, &value)) {
            result = strtol(value, NULL, 10);
            if (result < 0)
                result = 0;
            break;
        }
    }
    release(&f);
    return (unsigned int)result;
}

int WritePrivateProfileStringA(const char *app, const char *key, const char *string, const char *filename)
{
    profile_file f;
    const char *value;
    char line[MAX_LINE];
    int start, last, i, ok;
    if (!app || !filename)
        return 1;
    load(filename, &f);
    start = find_section(&f, app, &last);
    if (!key) {
        /* A null key removes the whole section. */
        if (start >= 0) {
            for (i = start; i <= last; i++)
                free(f.lines[i]);
            memmove(&f.lines[start], &f.lines[last + 1], sizeof(char *) * (size_t)(f.count - last - 1));
            f.count -= last - start + 1;
        }
    } else {
        for (i = start + 1; start >= 0 && i <= last; i++)
            if (key_matches(f.lines[i], key, &value))
                break;
        if (start >= 0 && i <= last) {
            free(f.lines[i]);
            if (string) {
                snprintf(line, sizeof line, "%s=%s", key, string);
                f.lines[i] = strdup(line);
            } else {
                /* A null string removes the key. */
                memmove(&f.lines[i], &f.lines[i + 1], sizeof(char *) * (size_t)(f.count - i - 1));
                f.count--;
            }
        } else if (string && f.count + 2 <= MAX_LINES) {
            if (start < 0) {
                snprintf(line, sizeof line, "[%s]", app);
                f.lines[f.count++] = strdup(line);
                start = last = f.count - 1;
            }
            /* New keys go after the section's last key, before any blank lines. */
            while (last > start && f.lines[last][0] == 0)
                last--;
            memmove(&f.lines[last + 2], &f.lines[last + 1], sizeof(char *) * (size_t)(f.count - last - 1));
            snprintf(line, sizeof line, "%s=%s", key, string);
            f.lines[last + 1] = strdup(line);
            f.count++;
        }
    }
    ok = save(filename, &f);
    release(&f);
    return ok;
}
