/* Stands in for the line control of a real USB-serial bridge (FTDI FT232) when the "port" is a pty.
 * LD_PRELOAD shim for Mono's SerialPort on a pseudo-terminal (socat pty pair):
 *  - ioctl TIOCMBIS/TIOCMBIC/TIOCMSET/TIOCMGET (DTR/RTS lines), refused by a pty, succeed;
 *    TIOCMGET reports DSR|CTS|CD|DTR|RTS set.
 *  - tcsetattr: a pty has no parity and always 8 data bits; glibc reports EINVAL when PARENB/CSIZE
 *    does not stick, so 8E1 (firmware upgrade) would fail. The bits are dropped before the call.
 * Everything else, and every fd that is not a pty, goes to the real functions.
 * Build: gcc -shared -fPIC -o ptyshim.so ptyshim.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>
#include <termios.h>

static int is_pty(int fd)
{
    struct stat st;
    if (fstat(fd, &st) != 0 || !S_ISCHR(st.st_mode)) return 0;
    unsigned m = major(st.st_rdev);
    return m >= 136 && m <= 143; /* /dev/pts/N (Unix98 pty slaves) */
}

int ioctl(int fd, unsigned long req, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, req);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real) real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    if ((req == TIOCMBIS || req == TIOCMBIC || req == TIOCMSET || req == TIOCMGET) && is_pty(fd)) {
        if (req == TIOCMGET && arg) *(int *)arg = TIOCM_DSR | TIOCM_CTS | TIOCM_CD | TIOCM_DTR | TIOCM_RTS;
        return 0;
    }
    return real(fd, req, arg);
}

int tcsetattr(int fd, int act, const struct termios *t)
{
    static int (*real)(int, int, const struct termios *);
    if (!real) real = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
    if (t && is_pty(fd)) {
        struct termios c = *t;
        c.c_cflag = (c.c_cflag & ~(PARENB | PARODD | CSIZE)) | CS8;
        return real(fd, act, &c);
    }
    return real(fd, act, t);
}
