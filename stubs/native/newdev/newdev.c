/* Stand-in for newdev.dll, the Windows device installer that USBInstaller's
 * DriverInstallation.InstallationUtils calls. Only DiInstallDriverW: it stages the driver package
 * by copying its INF file into the driver store, the folder named by DRIVERSTORE
 * (default /tmp/DriverStore), as oem<N>.inf. There is no device to bind, so no reboot is needed.
 * Errors come back through errno, which Mono reads as the last Win32 error. */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/stat.h>
#include <unistd.h>

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_PARAMETER 87

int DiInstallDriverW(void *hwndParent, const uint16_t *infPath, unsigned int flags, int *needReboot)
{
    char path[4096], target[4200], buf[8192];
    const char *store = getenv("DRIVERSTORE");
    size_t i, n;
    int oem;
    FILE *in, *out;

    if (!infPath) { errno = ERROR_INVALID_PARAMETER; return 0; }
    for (i = 0; infPath[i] && i < sizeof path - 1; i++)      /* Windows path to a local one */
        path[i] = infPath[i] == '\\' ? '/' : (char)infPath[i];
    path[i] = 0;
    if (!(in = fopen(path, "rb"))) { errno = ERROR_FILE_NOT_FOUND; return 0; }
    if (!store) store = "/tmp/DriverStore";
    mkdir(store, 0755);
    for (oem = 0; ; oem++) {
        snprintf(target, sizeof target, "%s/oem%d.inf", store, oem);
        if (access(target, F_OK) != 0) break;
    }
    if (!(out = fopen(target, "wb"))) { fclose(in); errno = ERROR_INVALID_PARAMETER; return 0; }
    while ((n = fread(buf, 1, sizeof buf, in)) > 0) fwrite(buf, 1, n, out);
    fclose(in);
    fclose(out);
    if (needReboot) *needReboot = 0;
    return 1;
}
