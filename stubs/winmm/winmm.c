/* Stand-in for winmm.dll's PlaySound, built into libwinmm.so for Mono: there is no sound device
   here, so it plays nothing. It returns nonzero when the named WAV file can be opened (backslashes
   read as '/'), zero otherwise. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

int PlaySound(const char *name, void *module, unsigned int flags)
{
    if (name == NULL)
        return 0;
    char *path = strdup(name);
    for (char *c = path; *c; c++)
        if (*c == '\\')
            *c = '/';
    FILE *file = fopen(path, "rb");
    free(path);
    if (file == NULL)
        return 0;
    fclose(file);
    return 1;
}
