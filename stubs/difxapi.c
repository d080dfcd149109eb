/*
 * Stand-in for Windows' DIFxAPI.dll (loaded by Mono as libDIFxAPI.so), so that the library runs
 * on Linux. Only the functions the library calls. The driver store is a folder (see store.h):
 * staging a package copies its INF to <store>/FileRepository/<INF file name>.
 */
#include <unistd.h>
#include "store.h"

#define ERROR_DRIVER_PACKAGE_NOT_IN_STORE 0xE0000302

enum { DIFXAPI_SUCCESS, DIFXAPI_INFO, DIFXAPI_WARNING, DIFXAPI_ERROR };

typedef void (*DIFXAPILOGCALLBACK)(int eventType, int errorCode, const char *eventDescription, void *callbackContext);

static DIFXAPILOGCALLBACK log_callback;
static void *log_context;

static void report(int eventType, int errorCode, const char *format, const char *argument)
{
	char text[4096];

	if (!log_callback)
		return;
	snprintf(text, sizeof text, format, argument);
	log_callback(eventType, errorCode, text, log_context);
}

static void stored_inf(const char *inf, char *path, size_t size)
{
	char name[4096];

	snprintf(name, sizeof name, "FileRepository/%s", file_name(inf));
	store_path(path, size, name);
}

int DIFXAPISetLogCallback(DIFXAPILOGCALLBACK callback, void *context)
{
	log_callback = callback;
	log_context = context;
	return ERROR_SUCCESS;
}

int DriverPackagePreinstall(const char *inf, int flags)
{
	char path[4096];
	int result;

	report(DIFXAPI_INFO, ERROR_SUCCESS, "Preinstalling driver package %s", inf);
	stored_inf(inf, path, sizeof path);
	result = access(inf, R_OK) == 0 ? copy_file(inf, path) : ERROR_FILE_NOT_FOUND;
	if (result != ERROR_SUCCESS)
		report(DIFXAPI_ERROR, result, "Could not stage driver package %s", inf);
	else
		report(DIFXAPI_SUCCESS, result, "Driver package staged as %s", path);
	return result;
}

/* Gives the stored INF's path; *count is the buffer's size on entry and the size needed, with the
 * terminating null, on return. */
int DriverPackageGetPath(const char *inf, char *destination, int *count)
{
	char path[4096];
	int needed;

	stored_inf(inf, path, sizeof path);
	if (access(path, F_OK) != 0) {
		report(DIFXAPI_WARNING, ERROR_DRIVER_PACKAGE_NOT_IN_STORE, "Driver package %s is not in the store", inf);
		return ERROR_DRIVER_PACKAGE_NOT_IN_STORE;
	}
	needed = (int)strlen(path) + 1;
	if (!destination || *count < needed) {
		*count = needed;
		return ERROR_INSUFFICIENT_BUFFER;
	}
	memcpy(destination, path, needed);
	*count = needed;
	return ERROR_SUCCESS;
}

int DriverPackageUninstall(const char *inf, int flags, void *installerInfo, int *needReboot)
{
	char path[4096];

	*needReboot = 0;
	report(DIFXAPI_INFO, ERROR_SUCCESS, "Uninstalling driver package %s", inf);
	stored_inf(inf, path, sizeof path);
	if (access(path, F_OK) != 0) {
		report(DIFXAPI_WARNING, ERROR_DRIVER_PACKAGE_NOT_IN_STORE, "Driver package %s is not in the store", inf);
		return ERROR_DRIVER_PACKAGE_NOT_IN_STORE;
	}
	if (unlink(path) != 0) {
		report(DIFXAPI_ERROR, ERROR_ACCESS_DENIED, "Could not remove %s", path);
		return ERROR_ACCESS_DENIED;
	}
	report(DIFXAPI_SUCCESS, ERROR_SUCCESS, "Removed %s from the store", path);
	return ERROR_SUCCESS;
}
