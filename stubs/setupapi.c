/*
 * Stand-in for Windows' setupapi.dll (loaded by Mono as libsetupapi.so, and as libSetupAPI.so
 * through a symlink), so that the library runs on Linux. Only the functions the library calls.
 * Under Mono, SetLastError=true reads errno after the call, so each function sets errno to its
 * Win32 error code (0 on success). State lives in the store folder (see store.h).
 */
#include <ctype.h>
#include <strings.h>
#include "store.h"

#define ERROR_SECTION_NOT_FOUND 0xE0000101

/* True when the open INF has a [section] line for name (without regard to case). */
static int has_section(FILE *inf, const char *name)
{
	char line[4096], *start, *end;

	while (fgets(line, sizeof line, inf)) {
		for (start = line; isspace((unsigned char)*start); start++)
			;
		end = strchr(start, ']');
		if (*start == '[' && end && (size_t)(end - start - 1) == strlen(name) && strncasecmp(start + 1, name, strlen(name)) == 0)
			return 1;
	}
	return 0;
}

/* Runs an INF section: commandLine is "section mode path". The run is recorded as a
 * "section path" line in <store>/installed-sections. */
void InstallHinfSection(void *window, void *module, const char *commandLine, int show)
{
	char section[256], record[4096];
	int mode, consumed = 0, found;
	const char *path;
	FILE *file;

	if (sscanf(commandLine, "%255s %d %n", section, &mode, &consumed) < 2 || consumed == 0) {
		errno = ERROR_INVALID_PARAMETER;
		return;
	}
	path = commandLine + consumed;
	file = fopen(path, "r");
	if (!file) {
		errno = ERROR_FILE_NOT_FOUND;
		return;
	}
	found = has_section(file, section);
	fclose(file);
	if (!found) {
		errno = (int)ERROR_SECTION_NOT_FOUND;
		return;
	}
	store_path(record, sizeof record, "installed-sections");
	file = fopen(record, "a");
	if (!file) {
		errno = ERROR_ACCESS_DENIED;
		return;
	}
	fprintf(file, "%s %s\n", section, path);
	fclose(file);
	errno = ERROR_SUCCESS;
}
