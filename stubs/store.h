/*
 * Shared by the stand-ins in this folder (not a Windows header): the folder that holds their
 * state, named by the environment variable STUB_DRIVER_STORE (default /tmp/stub-driver-store),
 * and the file helpers they use on it.
 */
#ifndef STUB_STORE_H
#define STUB_STORE_H

#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define ERROR_SUCCESS 0
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_ACCESS_DENIED 5
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122

/* Writes <store>/<name> into path and creates the folders above it. */
static inline void store_path(char *path, size_t size, const char *name)
{
	const char *store = getenv("STUB_DRIVER_STORE");
	char *slash;

	snprintf(path, size, "%s/%s", (store && *store) ? store : "/tmp/stub-driver-store", name);
	for (slash = strchr(path + 1, '/'); slash; slash = strchr(slash + 1, '/')) {
		*slash = '\0';
		mkdir(path, 0755);
		*slash = '/';
	}
}

/* The file name part of a path. */
static inline const char *file_name(const char *path)
{
	const char *slash = strrchr(path, '/');
	return slash ? slash + 1 : path;
}

/* Copies a file; gives a Win32 error code. */
static inline int copy_file(const char *from, const char *to)
{
	char buffer[8192];
	size_t count;
	FILE *in = fopen(from, "rb"), *out;

	if (!in)
		return ERROR_FILE_NOT_FOUND;
	out = fopen(to, "wb");
	if (!out) {
		fclose(in);
		return ERROR_ACCESS_DENIED;
	}
	while ((count = fread(buffer, 1, sizeof buffer, in)) > 0)
		fwrite(buffer, 1, count, out);
	fclose(in);
	return fclose(out) == 0 ? ERROR_SUCCESS : ERROR_ACCESS_DENIED;
}

#endif
