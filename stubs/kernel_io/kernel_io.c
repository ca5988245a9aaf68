/*
 * Stand-in for "kernel_io", the native CAD translation kernel (CoreTechnologie) that the CoreTech readers
 * call through P/Invoke (GalriVo.RW.CoreTech/src/Wrapper/NativeMethods.cs). It exports the functions the
 * readers call first: the string conversions that CT_STR uses and kio_initialize_kernel, which answers as
 * the kernel does without a licence (IO_ERROR_LICENSE), so the readers stop there and return their handled
 * result. It reads no CAD file.
 *
 * Built by the GalriVo.RW.CoreTech project into libkernel_io.so next to its assembly.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define IO_ERROR_LICENSE 3

/* A kernel string, as CT_STR lays it out: the address of a UTF-16, zero-terminated text. */
typedef struct
{
    uint16_t *text;
} CT_STR;

static size_t utf16_length(const uint16_t *text)
{
    size_t length = 0;
    while (text[length] != 0)
        ++length;
    return length;
}

static uint16_t *utf16_copy(const uint16_t *text)
{
    size_t size = (utf16_length(text) + 1) * sizeof(uint16_t);
    uint16_t *copy = malloc(size);
    if (copy != NULL)
        memcpy(copy, text, size);
    return copy;
}

/* A kernel copy of text; freed by kio_string_conv_delete. */
void *kio_string_conv_new(const uint16_t *text)
{
    static const uint16_t empty[1] = { 0 };
    return utf16_copy(text != NULL ? text : empty);
}

void kio_string_conv_delete(void **to_delete)
{
    if (to_delete != NULL)
    {
        free(*to_delete);
        *to_delete = NULL;
    }
}

/* A copy of the string's text, which the caller frees (the .NET marshaller does, with free). */
uint16_t *kio_string_to_utf16(const CT_STR *string)
{
    static const uint16_t empty[1] = { 0 };
    return utf16_copy(string != NULL && string->text != NULL ? string->text : empty);
}

/* Without a licence the kernel refuses to start. */
int kio_initialize_kernel(const CT_STR *appli_name, double unit, double tolerance, const CT_STR *app_path,
                          const CT_STR *work_path, uint32_t kernel_flags)
{
    (void)appli_name;
    (void)unit;
    (void)tolerance;
    (void)app_path;
    (void)work_path;
    (void)kernel_flags;
    return IO_ERROR_LICENSE;
}
