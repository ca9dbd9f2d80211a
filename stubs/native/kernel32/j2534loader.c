/*
 * Stand-in for the kernel32 library-loading calls (LoadLibrary, GetProcAddress, FreeLibrary)
 * that J2534Dll uses to load a vehicle interface's pass-thru library: they map onto dlopen,
 * dlsym and dlclose. Weak definitions, so that another part's kernel32 file may define the
 * same calls without a clash.
 */
#include <dlfcn.h>
#include <stdint.h>

__attribute__((weak)) void *LoadLibrary(const char *fileName)
{
    return fileName ? dlopen(fileName, RTLD_NOW | RTLD_LOCAL) : 0;
}

__attribute__((weak)) void *LoadLibraryA(const char *fileName)
{
    return LoadLibrary(fileName);
}

__attribute__((weak)) void *GetProcAddress(void *module, const char *procName)
{
    return module && procName ? dlsym(module, procName) : 0;
}

__attribute__((weak)) int32_t FreeLibrary(void *module)
{
    return module && dlclose(module) == 0;
}
