/* Stand-in for the Windows shell library (shell32.dll): SHGetFolderPath only, the one function
 * the utilities library (016, FolderPath.CommonApplicationData) reaches. It answers the folders
 * the way Mono's Environment.GetFolderPath does on Linux, so code that mixes the two agrees:
 * CSIDL_COMMON_APPDATA is /usr/share, the per-user folders are under $HOME. The path is written
 * as a narrow string, as Mono marshals the StringBuilder of the default (ANSI) import. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define S_OK 0
#define E_INVALIDARG ((int)0x80070057)
#define MAX_PATH 260

int SHGetFolderPath(void *hwnd, int folder, void *token, unsigned int flags, char *path)
{
    const char *home = getenv("HOME");
    const char *xdg_config = getenv("XDG_CONFIG_HOME");
    const char *xdg_data = getenv("XDG_DATA_HOME");
    char buffer[MAX_PATH * 4];
    (void)hwnd; (void)token; (void)flags;

    if (path == NULL)
        return E_INVALIDARG;
    path[0] = '\0';
    if (home == NULL)
        home = "/";

    switch (folder & 0xff) {
    case 35: /* CSIDL_COMMON_APPDATA */
        snprintf(buffer, sizeof buffer, "/usr/share");
        break;
    case 26: /* CSIDL_APPDATA */
        if (xdg_config && *xdg_config) snprintf(buffer, sizeof buffer, "%s", xdg_config);
        else snprintf(buffer, sizeof buffer, "%s/.config", home);
        break;
    case 28: /* CSIDL_LOCAL_APPDATA */
        if (xdg_data && *xdg_data) snprintf(buffer, sizeof buffer, "%s", xdg_data);
        else snprintf(buffer, sizeof buffer, "%s/.local/share", home);
        break;
    case 5: /* CSIDL_PERSONAL */
        snprintf(buffer, sizeof buffer, "%s", home);
        break;
    default:
        return E_INVALIDARG;
    }
    if (strlen(buffer) >= MAX_PATH)
        return E_INVALIDARG;
    strcpy(path, buffer);
    return S_OK;
}
