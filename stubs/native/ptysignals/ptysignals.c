/* Stand-in for the modem-control lines of the scan tool's serial port. The tool stand-in
   (stubs/ScanTool/scantool.py) answers on a pseudo-terminal, which has no DTR/RTS lines, and
   Mono's SerialPort sets them when it opens a port. Loaded with LD_PRELOAD, this lets those
   line requests succeed on a terminal without modem lines (reading them gives all lines low);
   every other ioctl, and every one that works, is passed through unchanged. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list ap;
    void *arg;
    int result;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, arg);
    if (result == -1 && (errno == ENOTTY || errno == EINVAL) &&
        (request == TIOCMBIS || request == TIOCMBIC || request == TIOCMSET || request == TIOCMGET))
    {
        if (request == TIOCMGET && arg)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}
