/* Stand-in for COM activation (ole32.dll), which Linux does not have. Mono creates a
 * [ComImport] class by calling CoCreateInstance; this one loads the managed AlvaLio server
 * stand-in (AlvaLioServer.dll, or the path in ALVALIO_SERVER) into the running Mono and returns
 * the interface that AlvaLioServer.ServerFactory.Create gives for the CLSID.
 * Build: gcc -shared -fPIC -o libole32.so ole32.c */
#include <stdio.h>
#include <stdlib.h>

typedef struct { unsigned int d1; unsigned short d2, d3; unsigned char d4[8]; } GUID;
typedef int (*QueryInterfaceFn)(void *self, const GUID *iid, void **out);
typedef unsigned int (*ReleaseFn)(void *self);

extern void *mono_domain_get(void);
extern void *mono_domain_assembly_open(void *domain, const char *name);
extern void *mono_assembly_get_image(void *assembly);
extern void *mono_class_from_name(void *image, const char *name_space, const char *name);
extern void *mono_class_get_method_from_name(void *klass, const char *name, int param_count);
extern void *mono_runtime_invoke(void *method, void *obj, void **params, void **exc);
extern void *mono_string_new(void *domain, const char *text);
extern void *mono_object_unbox(void *obj);

#define REGDB_E_CLASSNOTREG 0x80040154
#define E_FAIL 0x80004005

int CoCreateInstance(const GUID *clsid, void *outer, unsigned int context, const GUID *iid, void **out)
{
    char text[40], *path = getenv("ALVALIO_SERVER");
    void *domain = mono_domain_get(), *exc = NULL, *assembly, *klass, *method, *args[1], *result, *unknown;
    *out = NULL;
    assembly = mono_domain_assembly_open(domain, path ? path : "AlvaLioServer.dll");
    klass = assembly ? mono_class_from_name(mono_assembly_get_image(assembly), "AlvaLioServer", "ServerFactory") : NULL;
    method = klass ? mono_class_get_method_from_name(klass, "Create", 1) : NULL;
    if (!method) return E_FAIL;
    snprintf(text, sizeof text, "%08X-%04X-%04X-%02X%02X-%02X%02X%02X%02X%02X%02X", clsid->d1, clsid->d2, clsid->d3,
             clsid->d4[0], clsid->d4[1], clsid->d4[2], clsid->d4[3], clsid->d4[4], clsid->d4[5], clsid->d4[6], clsid->d4[7]);
    args[0] = mono_string_new(domain, text);
    result = mono_runtime_invoke(method, NULL, args, &exc);
    unknown = (exc || !result) ? NULL : *(void **)mono_object_unbox(result);
    if (!unknown) return REGDB_E_CLASSNOTREG;
    /* The interface asked for, taken from the object's IUnknown. */
    int hr = ((QueryInterfaceFn)(*(void ***)unknown)[0])(unknown, iid, out);
    ((ReleaseFn)(*(void ***)unknown)[2])(unknown);
    return hr;
}
