/* Stand-in for Windows' kernel32.dll under Mono: the host system is Windows, which this machine is not,
 * so no Windows module is ever loaded here. The effect's CombinedAdjustmentsEffect.dll.config maps
 * kernel32.dll to this library. */
#include <stddef.h>

void *GetModuleHandle(const void *moduleName)
{
	return NULL;
}
