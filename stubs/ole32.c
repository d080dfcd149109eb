/*
 * Stand-in for Windows' ole32.dll (loaded by Mono as libole32.so) and the network configuration
 * COM server behind it, so that the library runs on Linux. CoCreateInstance makes CLSID_CNetCfg:
 * an object with INetCfg and INetCfgLock, whose QueryNetCfgClass gives an INetCfgClassSetup.
 * Only the methods the library calls do work; the other vtable slots answer E_NOTIMPL.
 * INetCfgClassSetup::Install looks for the component in the INFs of its class in <store>/inf
 * (put there by SetupCopyOEMInf), read with the setupapi stand-in, in the models sections that
 * apply to this machine: undecorated, or decorated with this machine's architecture. It records
 * the component in <store>/components/<class GUID>; reinstalling a recorded component answers
 * NETCFG_S_REBOOT. The write lock is one for the process.
 */
#include <dirent.h>
#include <stddef.h>
#include <stdint.h>
#include <strings.h>
#include "setupapi.h"
#include "store.h"

#if defined(__x86_64__)
#define ARCHITECTURE "NTamd64"
#elif defined(__aarch64__)
#define ARCHITECTURE "NTarm64"
#elif defined(__i386__)
#define ARCHITECTURE "NTx86"
#else
#define ARCHITECTURE "NT"
#endif

typedef int HRESULT;
typedef uint16_t WCHAR;

typedef struct {
	uint32_t Data1;
	uint16_t Data2, Data3;
	uint8_t Data4[8];
} GUID;

#define S_OK 0
#define S_FALSE 1
#define NETCFG_S_REBOOT 0x0004A020
#define E_NOTIMPL ((HRESULT)0x80004001)
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_INVALIDARG ((HRESULT)0x80070057)
#define HRESULT_FILE_NOT_FOUND ((HRESULT)0x80070002)
#define HRESULT_ACCESS_DENIED ((HRESULT)0x80070005)
#define REGDB_E_CLASSNOTREG ((HRESULT)0x80040154)
#define NETCFG_E_NOT_INITIALIZED ((HRESULT)0x8004A021)
#define NETCFG_E_NO_WRITE_LOCK ((HRESULT)0x8004A024)
#define OBO_USER 1
#define OBO_SOFTWARE 3

static const GUID IID_IUnknown = { 0x00000000, 0x0000, 0x0000, { 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46 } };
static const GUID CLSID_CNetCfg = { 0x5B035261, 0x40F9, 0x11D1, { 0xAA, 0xEC, 0x00, 0x80, 0x5F, 0xC1, 0x27, 0x0E } };
static const GUID IID_INetCfg = { 0xC0E8AE93, 0x306E, 0x11D1, { 0xAA, 0xCF, 0x00, 0x80, 0x5F, 0xC1, 0x27, 0x0E } };
static const GUID IID_INetCfgClassSetup = { 0xC0E8AE9D, 0x306E, 0x11D1, { 0xAA, 0xCF, 0x00, 0x80, 0x5F, 0xC1, 0x27, 0x0E } };
static const GUID IID_INetCfgLock = { 0xC0E8AE9F, 0x306E, 0x11D1, { 0xAA, 0xCF, 0x00, 0x80, 0x5F, 0xC1, 0x27, 0x0E } };

typedef struct {
	int Type;
} OBO_TOKEN;

typedef void *method;

/* CLSID_CNetCfg: the INetCfg vtable first, the INetCfgLock vtable after it. */
struct netcfg {
	const method *netcfg_vtable;
	const method *lock_vtable;
	int references, initialized;
};

struct class_setup {
	const method *vtable;
	int references;
	struct netcfg *owner;
	GUID class_guid;
};

/* The write lock is one for the process: the object that holds it and the description it gave. */
static struct netcfg *write_lock_holder;
static WCHAR *write_lock_description;

static HRESULT not_implemented(void)
{
	return E_NOTIMPL;
}

static int same_guid(const GUID *a, const GUID *b)
{
	return memcmp(a, b, sizeof *a) == 0;
}

static struct netcfg *lock_owner(void *lock)
{
	return (struct netcfg *)((char *)lock - offsetof(struct netcfg, lock_vtable));
}

static unsigned int netcfg_AddRef(struct netcfg *self)
{
	return ++self->references;
}

static unsigned int netcfg_Release(struct netcfg *self)
{
	int references = --self->references;

	if (references == 0) {
		if (write_lock_holder == self)
			write_lock_holder = NULL;
		free(self);
	}
	return references;
}

static HRESULT netcfg_QueryInterface(struct netcfg *self, const GUID *iid, void **object)
{
	if (same_guid(iid, &IID_IUnknown) || same_guid(iid, &IID_INetCfg))
		*object = self;
	else if (same_guid(iid, &IID_INetCfgLock))
		*object = &self->lock_vtable;
	else {
		*object = NULL;
		return E_NOINTERFACE;
	}
	netcfg_AddRef(self);
	return S_OK;
}

static HRESULT netcfg_Initialize(struct netcfg *self, void *reserved)
{
	self->initialized = 1;
	return S_OK;
}

static HRESULT netcfg_Uninitialize(struct netcfg *self)
{
	self->initialized = 0;
	return S_OK;
}

static HRESULT netcfg_Apply(struct netcfg *self)
{
	if (!self->initialized)
		return NETCFG_E_NOT_INITIALIZED;
	return write_lock_holder == self ? S_OK : NETCFG_E_NO_WRITE_LOCK;
}

static HRESULT lock_QueryInterface(void *lock, const GUID *iid, void **object)
{
	return netcfg_QueryInterface(lock_owner(lock), iid, object);
}

static unsigned int lock_AddRef(void *lock)
{
	return netcfg_AddRef(lock_owner(lock));
}

static unsigned int lock_Release(void *lock)
{
	return netcfg_Release(lock_owner(lock));
}

/* A copy of a UTF-16 string in memory that the caller frees, as CoTaskMemFree does under Mono. */
static WCHAR *copy_wide(const WCHAR *text)
{
	size_t length = 0;
	WCHAR *copy;

	while (text[length])
		length++;
	copy = malloc((length + 1) * sizeof *copy);
	memcpy(copy, text, (length + 1) * sizeof *copy);
	return copy;
}

/* Answers at once: S_FALSE with the holder's description while another object holds the lock. */
static HRESULT lock_AcquireWriteLock(void *lock, uint32_t timeout, const WCHAR *clientDescription, WCHAR **holder)
{
	struct netcfg *self = lock_owner(lock);

	if (write_lock_holder && write_lock_holder != self) {
		*holder = copy_wide(write_lock_description);
		return S_FALSE;
	}
	*holder = NULL;
	free(write_lock_description);
	write_lock_description = copy_wide(clientDescription);
	write_lock_holder = self;
	return S_OK;
}

static HRESULT lock_ReleaseWriteLock(void *lock)
{
	struct netcfg *self = lock_owner(lock);

	if (write_lock_holder == self)
		write_lock_holder = NULL;
	return S_OK;
}

static unsigned int class_setup_AddRef(struct class_setup *self)
{
	return ++self->references;
}

static HRESULT class_setup_QueryInterface(struct class_setup *self, const GUID *iid, void **object)
{
	if (!same_guid(iid, &IID_IUnknown) && !same_guid(iid, &IID_INetCfgClassSetup)) {
		*object = NULL;
		return E_NOINTERFACE;
	}
	*object = self;
	class_setup_AddRef(self);
	return S_OK;
}

static unsigned int class_setup_Release(struct class_setup *self)
{
	int references = --self->references;

	if (references == 0) {
		netcfg_Release(self->owner);
		free(self);
	}
	return references;
}

/* UTF-16 to UTF-8, for the characters of the Basic Multilingual Plane. */
static void narrow(const WCHAR *wide, char *text, size_t size)
{
	size_t length = 0;

	for (; *wide && length + 4 < size; wide++) {
		if (*wide < 0x80)
			text[length++] = (char)*wide;
		else if (*wide < 0x800) {
			text[length++] = (char)(0xC0 | (*wide >> 6));
			text[length++] = (char)(0x80 | (*wide & 0x3F));
		} else {
			text[length++] = (char)(0xE0 | (*wide >> 12));
			text[length++] = (char)(0x80 | ((*wide >> 6) & 0x3F));
			text[length++] = (char)(0x80 | (*wide & 0x3F));
		}
	}
	text[length] = '\0';
}

static int field_is(const INFCONTEXT *context, int index, const char *text)
{
	char field[4096];
	int required;

	return SetupGetStringField(context, index, field, sizeof field, &required) && strcasecmp(field, text) == 0;
}

/* True when a models-section decoration, such as NTamd64.10.0, is for this machine's architecture. */
static int for_this_machine(const char *decoration)
{
	size_t length = strlen(ARCHITECTURE);

	return strncasecmp(decoration, ARCHITECTURE, length) == 0 && (decoration[length] == '\0' || decoration[length] == '.');
}

/* True when an INF of the class lists the component: the third field of a line of a models
 * section that [Manufacturer] names, undecorated or with a decoration for this machine. */
static int inf_lists(const char *path, const char *classGuid, const char *component)
{
	char models[1024], decoration[1024], section[2048];
	int required, field, found = 0;
	unsigned int errorLine;
	INFCONTEXT context, manufacturer, line;
	void *inf = SetupOpenInfFile(path, NULL, 2, &errorLine);

	if (inf == INVALID_HANDLE_VALUE)
		return 0;
	if (SetupFindFirstLine(inf, "Version", "ClassGUID", &context) && field_is(&context, 1, classGuid)
		&& SetupFindFirstLine(inf, "Manufacturer", NULL, &manufacturer)) {
		do {
			if (!SetupGetStringField(&manufacturer, 1, models, sizeof models, &required))
				continue;
			for (field = 1; !found && (field == 1 || SetupGetStringField(&manufacturer, field, decoration, sizeof decoration, &required)); field++) {
				if (field > 1 && !for_this_machine(decoration))
					continue;
				snprintf(section, sizeof section, field == 1 ? "%s" : "%s.%s", models, decoration);
				if (!SetupFindFirstLine(inf, section, NULL, &line))
					continue;
				do
					found = field_is(&line, 2, component);
				while (!found && SetupFindNextLine(&line, &line));
			}
		} while (!found && SetupFindNextLine(&manufacturer, &manufacturer));
	}
	SetupCloseInfFile(inf);
	return found;
}

/* Adds the component to the record of its class; gives 0 when it was there already. */
static int record_component(const char *classGuid, const char *component)
{
	char path[4096], name[1024], line[1024];
	FILE *file;

	snprintf(name, sizeof name, "components/%s", classGuid);
	store_path(path, sizeof path, name);
	file = fopen(path, "a+");
	if (!file)
		return -1;
	while (fgets(line, sizeof line, file)) {
		line[strcspn(line, "\n")] = '\0';
		if (strcasecmp(line, component) == 0) {
			fclose(file);
			return 0;
		}
	}
	fprintf(file, "%s\n", component);
	fclose(file);
	return 1;
}

static HRESULT class_setup_Install(struct class_setup *self, const WCHAR *infId, const OBO_TOKEN *oboToken,
	uint32_t setupFlags, uint32_t upgradeFromBuildNo, const WCHAR *answerFile, const WCHAR *answerSections, void **component)
{
	char id[1024], classGuid[64], path[4096];
	const GUID *g = &self->class_guid;
	struct dirent *entry;
	DIR *folder;
	int found = 0, recorded;

	if (component)
		*component = NULL;
	if (!self->owner->initialized)
		return NETCFG_E_NOT_INITIALIZED;
	if (write_lock_holder != self->owner)
		return NETCFG_E_NO_WRITE_LOCK;
	if (!infId || !oboToken || oboToken->Type < OBO_USER || oboToken->Type > OBO_SOFTWARE)
		return E_INVALIDARG;

	narrow(infId, id, sizeof id);
	snprintf(classGuid, sizeof classGuid, "{%08X-%04X-%04X-%02X%02X-%02X%02X%02X%02X%02X%02X}", g->Data1, g->Data2, g->Data3,
		g->Data4[0], g->Data4[1], g->Data4[2], g->Data4[3], g->Data4[4], g->Data4[5], g->Data4[6], g->Data4[7]);
	store_path(path, sizeof path, "inf/");
	folder = opendir(path);
	while (folder && !found && (entry = readdir(folder))) {
		store_path(path, sizeof path, "inf/");
		strncat(path, entry->d_name, sizeof path - strlen(path) - 1);
		found = entry->d_name[0] != '.' && inf_lists(path, classGuid, id);
	}
	if (folder)
		closedir(folder);
	if (!found)
		return HRESULT_FILE_NOT_FOUND;
	recorded = record_component(classGuid, id);
	if (recorded < 0)
		return HRESULT_ACCESS_DENIED;
	return recorded ? S_OK : NETCFG_S_REBOOT;
}

static const method class_setup_vtable[] = {
	(method)class_setup_QueryInterface, (method)class_setup_AddRef, (method)class_setup_Release,
	(method)not_implemented, /* SelectAndInstall */
	(method)class_setup_Install,
	(method)not_implemented, /* DeInstall */
};

static HRESULT netcfg_QueryNetCfgClass(struct netcfg *self, const GUID *classGuid, const GUID *iid, void **object)
{
	struct class_setup *setup;

	*object = NULL;
	if (!self->initialized)
		return NETCFG_E_NOT_INITIALIZED;
	if (!same_guid(iid, &IID_IUnknown) && !same_guid(iid, &IID_INetCfgClassSetup))
		return E_NOINTERFACE;
	setup = calloc(1, sizeof *setup);
	setup->vtable = class_setup_vtable;
	setup->references = 1;
	setup->owner = self;
	setup->class_guid = *classGuid;
	netcfg_AddRef(self);
	*object = setup;
	return S_OK;
}

static const method netcfg_vtable[] = {
	(method)netcfg_QueryInterface, (method)netcfg_AddRef, (method)netcfg_Release,
	(method)netcfg_Initialize, (method)netcfg_Uninitialize, (method)netcfg_Apply,
	(method)not_implemented, /* Cancel */
	(method)not_implemented, /* EnumComponents */
	(method)not_implemented, /* FindComponent */
	(method)netcfg_QueryNetCfgClass,
};

static const method lock_vtable[] = {
	(method)lock_QueryInterface, (method)lock_AddRef, (method)lock_Release,
	(method)lock_AcquireWriteLock, (method)lock_ReleaseWriteLock,
	(method)not_implemented, /* IsWriteLocked */
};

HRESULT CoCreateInstance(const GUID *clsid, void *outer, uint32_t context, const GUID *iid, void **object)
{
	struct netcfg *netcfg;
	HRESULT result;

	*object = NULL;
	if (!same_guid(clsid, &CLSID_CNetCfg))
		return REGDB_E_CLASSNOTREG;
	netcfg = calloc(1, sizeof *netcfg);
	netcfg->netcfg_vtable = netcfg_vtable;
	netcfg->lock_vtable = lock_vtable;
	netcfg->references = 1;
	result = netcfg_QueryInterface(netcfg, iid, object);
	netcfg_Release(netcfg);
	return result;
}
