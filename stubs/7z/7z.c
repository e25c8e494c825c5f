/* Stand-in for 7z.dll's ExtractFilesWithType export, which 040, 045 and 047 call to take one file out of an archive
   (the cabinet the update server keeps of a package): 7z.dll can't be had here, so the work is handed to Debian's
   p7zip command `7z e`, which finds the archive's type from its content. Returns 7z's exit code (0 on success) and,
   in extracted, the size of the file written to the destination folder. */
#include <spawn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/wait.h>

extern char **environ;

/* UTF-16 (as Mono hands CharSet.Unicode strings) to a new UTF-8 string. */
static char *utf8(const uint16_t *text)
{
    size_t length = 0, used = 0;
    while (text[length] != 0)
        length++;
    char *result = malloc(length * 4 + 1);
    for (size_t i = 0; i < length; i++) {
        uint32_t c = text[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < length)
            c = 0x10000 + ((c - 0xD800) << 10) + (text[++i] - 0xDC00);
        if (c < 0x80) {
            result[used++] = (char)c;
        } else if (c < 0x800) {
            result[used++] = (char)(0xC0 | (c >> 6));
            result[used++] = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            result[used++] = (char)(0xE0 | (c >> 12));
            result[used++] = (char)(0x80 | ((c >> 6) & 0x3F));
            result[used++] = (char)(0x80 | (c & 0x3F));
        } else {
            result[used++] = (char)(0xF0 | (c >> 18));
            result[used++] = (char)(0x80 | ((c >> 12) & 0x3F));
            result[used++] = (char)(0x80 | ((c >> 6) & 0x3F));
            result[used++] = (char)(0x80 | (c & 0x3F));
        }
    }
    result[used] = 0;
    return result;
}

int32_t ExtractFilesWithType(const uint16_t *archivePath, const uint16_t *filePathInArchive, const uint16_t *destinationDir,
                             const uint16_t *archiveType, uint64_t *extracted)
{
    (void)archiveType;
    *extracted = 0;
    char *archive = utf8(archivePath), *file = utf8(filePathInArchive), *destination = utf8(destinationDir);
    char *output = malloc(strlen(destination) + 3);
    sprintf(output, "-o%s", destination);
    char *argv[] = { "7z", "e", "-y", "-bso0", "-bsp0", output, archive, file, NULL };
    pid_t pid;
    int status = 0;
    int result = posix_spawnp(&pid, "7z", NULL, NULL, argv, environ);
    if (result == 0) {
        waitpid(pid, &status, 0);
        result = WIFEXITED(status) ? WEXITSTATUS(status) : -1;
    }
    if (result == 0) {
        const char *name = strrchr(file, '/') ? strrchr(file, '/') + 1 : strrchr(file, '\\') ? strrchr(file, '\\') + 1 : file;
        char *path = malloc(strlen(destination) + strlen(name) + 2);
        sprintf(path, "%s/%s", destination, name);
        struct stat info;
        if (stat(path, &info) == 0)
            *extracted = (uint64_t)info.st_size;
        free(path);
    }
    free(archive);
    free(file);
    free(destination);
    free(output);
    return result;
}
