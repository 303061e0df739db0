/* Stands in for Windows' COM activation (CoCreateInstance of ole32.dll), which Mono calls for
 * Activator.CreateInstance(Type.GetTypeFromCLSID(...)). It is not COM: it asks the stand-in's
 * CaxaInfolib.ComRegistry.Create for an object of the class whose [Guid] is the CLSID and hands
 * out the interface asked for. Mono finds it as libole32.so on LD_LIBRARY_PATH. */
#include <stdio.h>
#include <mono/jit/jit.h>
#include <mono/metadata/assembly.h>
#include <mono/metadata/class.h>
#include <mono/metadata/object.h>

typedef struct { unsigned int d1; unsigned short d2, d3; unsigned char d4[8]; } GUID;
typedef int (*QueryInterfaceFn)(void *self, const GUID *iid, void **ppv);
typedef unsigned int (*ReleaseFn)(void *self);

#define REGDB_E_CLASSNOTREG ((int)0x80040154)

static void find_registry(void *assembly, void *found)
{
    MonoClass **klass = found;
    if (!*klass)
        *klass = mono_class_from_name(mono_assembly_get_image(assembly), "CaxaInfolib", "ComRegistry");
}

int CoCreateInstance(const GUID *clsid, void *outer, unsigned context, const GUID *iid, void **ppv)
{
    char text[40];
    MonoClass *klass = NULL;
    MonoObject *exc = NULL, *result;
    void *args[1], *unknown, **vtable;
    int hr;

    *ppv = NULL;
    mono_assembly_foreach(find_registry, &klass);
    if (!klass)
        return REGDB_E_CLASSNOTREG;
    snprintf(text, sizeof text, "%08X-%04X-%04X-%02X%02X-%02X%02X%02X%02X%02X%02X",
             clsid->d1, clsid->d2, clsid->d3, clsid->d4[0], clsid->d4[1], clsid->d4[2],
             clsid->d4[3], clsid->d4[4], clsid->d4[5], clsid->d4[6], clsid->d4[7]);
    args[0] = mono_string_new(mono_domain_get(), text);
    result = mono_runtime_invoke(mono_class_get_method_from_name(klass, "Create", 1), NULL, args, &exc);
    if (exc || !result || !(unknown = *(void **)mono_object_unbox(result)))
        return REGDB_E_CLASSNOTREG;
    vtable = *(void ***)unknown;
    hr = ((QueryInterfaceFn)vtable[0])(unknown, iid, ppv);
    ((ReleaseFn)vtable[2])(unknown);
    return hr;
}
