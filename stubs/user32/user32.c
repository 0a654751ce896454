/* Stand-in for Windows' user32: answers as Windows does when there is no window to ask,
   so HardwareCursor.SystemCursorSize takes its own "no window" path. */
#include <stddef.h>

void *GetActiveWindow(void) { return NULL; }

unsigned int GetDpiForWindow(void *window) { (void)window; return 0; }

int GetSystemMetricsForDpi(int index, unsigned int dpi) { (void)index; (void)dpi; return 0; }
