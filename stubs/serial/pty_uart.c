/*
 * Stand-in for a UART's driver on a pty, loaded with LD_PRELOAD into the program's mono process.
 * Mono's SerialPort.Open reads and sets the modem lines (TIOCMGET, TIOCMSET) and, for 1000000 baud,
 * a custom divisor (TIOCGSERIAL, TIOCSSERIAL); a pty refuses these with ENOTTY. This ioctl passes
 * every call on and answers just those four on a pty as a UART with no lines raised would.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <linux/serial.h>
#include <stdarg.h>
#include <string.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>

/* Unix98 pty slaves have the major numbers 136 to 143. */
static int is_pty(int fd)
{
    struct stat st;
    return fstat(fd, &st) == 0 && S_ISCHR(st.st_mode) && major(st.st_rdev) >= 136 && major(st.st_rdev) <= 143;
}

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY && is_pty(fd)) {
        switch (request) {
        case TIOCMGET:
            memset(arg, 0, sizeof(int));
            return 0;
        case TIOCGSERIAL:
            memset(arg, 0, sizeof(struct serial_struct));
            return 0;
        case TIOCMSET:
        case TIOCSSERIAL:
            return 0;
        }
    }
    return result;
}
