/*
 * 替代件：Windows 的 User32.dll，只有代码调用的 GetWindowThreadProcessId。
 * 编译为 libUser32.so（stubs/Office/Office.csproj 的 User32 目标用 gcc 编译），放在程序集旁边；
 * Mono 找 "User32.dll" 时会在程序集目录里试 libUser32.so。
 * 替代件（stubs/Office/Excel.cs）的窗口句柄就是显示它的进程号，所以这里确认该进程存在后交回它；
 * 句柄不对应任何进程时交回 0，与 Windows 对无效窗口一样。
 */
#include <errno.h>
#include <signal.h>
#include <stdint.h>

int GetWindowThreadProcessId(void *hwnd, int *processId)
{
    int pid = (int)(intptr_t)hwnd;
    if (pid <= 0 || (kill(pid, 0) != 0 && errno != EPERM))
        pid = 0;
    if (processId)
        *processId = pid;
    /* 返回线程号：Linux 下进程主线程的线程号就是进程号 */
    return pid;
}
