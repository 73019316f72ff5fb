/*
 * Stand-in for Shell32.dll, which Mono lacks: the one call SubTool makes, Utils.ExtractIcon.
 * The build compiles it beside SubTool.exe as libShell32.so, where Mono finds it for
 * "Shell32.dll". Windows icon resources are not read here: like ExtractIcon for a file that
 * holds no icon, it returns NULL, and the window keeps its default icon.
 */
#include <stddef.h>

void *ExtractIcon(void *hInst, const char *lpszExeFileName, int nIconIndex)
{
	(void)hInst;
	(void)lpszExeFileName;
	(void)nIconIndex;
	return NULL;
}
