/*
 * Stand-in for a real serial adapter's driver (LD_PRELOAD library).
 *
 * Mono's SerialPort sets the modem lines (TIOCMBIS for RTS) and, for rates such as 1500000,
 * a custom divisor (TIOCGSERIAL / TIOCSSERIAL). A pseudo-terminal refuses those with ENOTTY,
 * so the port could not be opened on the board stand-in's pty. This lets exactly those ioctls
 * succeed when the device refuses them and passes everything else through.
 *
 * Build: gcc -shared -fPIC -o stubs/serial_shim.so stubs/serial_shim.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <string.h>
#include <sys/ioctl.h>
#include <linux/serial.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int ret;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    ret = real_ioctl(fd, request, arg);
    if (ret == -1 && errno == ENOTTY) {
        switch (request) {
        case TIOCMGET:
            *(int *)arg = 0;
            return 0;
        case TIOCMSET:
        case TIOCMBIS:
        case TIOCMBIC:
        case TIOCSSERIAL:
            return 0;
        case TIOCGSERIAL:
            memset(arg, 0, sizeof(struct serial_struct));
            return 0;
        }
    }
    return ret;
}
