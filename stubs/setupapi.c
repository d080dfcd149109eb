/*
 * Stand-in for Windows' setupapi.dll (loaded by Mono as libsetupapi.so, and as libSetupAPI.so
 * through a symlink), so that the library runs on Linux. Only the functions the library calls.
 * Under Mono, SetLastError=true reads errno after the call, so each function sets errno to its
 * Win32 error code (0 on success). State lives in the store folder (see store.h).
 */
#include <ctype.h>
#include <strings.h>
#include <unistd.h>
#include "setupapi.h"
#include "store.h"

#define ERROR_SECTION_NOT_FOUND 0xE0000101

#define ERROR_LINE_NOT_FOUND 0xE0000102

/* An INF file read into memory: sections of lines, each line an optional key and its fields. */
struct inf_line {
	char *key;
	int count;
	char **fields;
};

struct inf_section {
	char *name;
	int count;
	struct inf_line *lines;
};

struct inf_file {
	int count;
	struct inf_section *sections;
};

/* One field being read: whitespace outside quotes is trimmed from both ends. */
struct field {
	char text[4096];
	size_t length, kept;
};

static void field_add(struct field *field, char c, int quoted)
{
	int significant = quoted || !isspace((unsigned char)c);

	if ((field->length == 0 && !significant) || field->length + 1 >= sizeof field->text)
		return;
	field->text[field->length++] = c;
	if (significant)
		field->kept = field->length;
}

static char *field_take(struct field *field)
{
	field->text[field->kept] = '\0';
	field->length = field->kept = 0;
	return strdup(field->text);
}

/* Splits one line into its key, when an '=' comes before any ',', and its comma-separated fields.
 * Quoted text keeps ',', ';' and '=', and "" in it is a quote; ';' outside quotes starts a
 * comment. Gives 0 for a line with nothing on it. */
static int parse_line(const char *text, struct inf_line *line)
{
	struct field field = { "", 0, 0 };
	int quoted = 0, seen = 0;

	memset(line, 0, sizeof *line);
	for (; *text && *text != '\n' && *text != '\r' && (quoted || *text != ';'); text++) {
		if (*text == '"' && quoted && text[1] == '"')
			field_add(&field, *++text, 1);
		else if (*text == '"')
			quoted = !quoted, seen = 1;
		else if (!quoted && *text == '=' && !line->key && line->count == 0)
			line->key = field_take(&field), seen = 1;
		else if (!quoted && *text == ',') {
			line->fields = realloc(line->fields, (line->count + 1) * sizeof *line->fields);
			line->fields[line->count++] = field_take(&field);
			seen = 1;
		} else
			field_add(&field, *text, quoted);
	}
	if (!seen && field.kept == 0)
		return 0;
	line->fields = realloc(line->fields, (line->count + 1) * sizeof *line->fields);
	line->fields[line->count++] = field_take(&field);
	return 1;
}

static struct inf_file *read_inf(FILE *file)
{
	char text[4096], *start, *end;
	struct inf_file *inf = calloc(1, sizeof *inf);
	struct inf_section *section = NULL;
	struct inf_line line;

	while (fgets(text, sizeof text, file)) {
		for (start = text; isspace((unsigned char)*start); start++)
			;
		if (*start == '[' && (end = strchr(start, ']'))) {
			*end = '\0';
			inf->sections = realloc(inf->sections, (inf->count + 1) * sizeof *inf->sections);
			section = &inf->sections[inf->count++];
			section->name = strdup(start + 1);
			section->count = 0;
			section->lines = NULL;
		} else if (section && parse_line(start, &line)) {
			section->lines = realloc(section->lines, (section->count + 1) * sizeof line);
			section->lines[section->count++] = line;
		}
	}
	return inf;
}

static struct inf_section *find_section(struct inf_file *inf, const char *name)
{
	int index;

	for (index = 0; index < inf->count; index++)
		if (strcasecmp(inf->sections[index].name, name) == 0)
			return &inf->sections[index];
	return NULL;
}

void *SetupOpenInfFile(const char *fileName, const char *infClass, int infStyle, unsigned int *errorLine)
{
	FILE *file = fopen(fileName, "r");
	struct inf_file *inf;

	*errorLine = 0;
	if (!file) {
		errno = ERROR_FILE_NOT_FOUND;
		return INVALID_HANDLE_VALUE;
	}
	inf = read_inf(file);
	fclose(file);
	errno = ERROR_SUCCESS;
	return inf;
}

void SetupCloseInfFile(void *handle)
{
	struct inf_file *inf = handle;
	int section, line, field;

	for (section = 0; section < inf->count; section++) {
		for (line = 0; line < inf->sections[section].count; line++) {
			struct inf_line *current = &inf->sections[section].lines[line];
			for (field = 0; field < current->count; field++)
				free(current->fields[field]);
			free(current->fields);
			free(current->key);
		}
		free(inf->sections[section].lines);
		free(inf->sections[section].name);
	}
	free(inf->sections);
	free(inf);
}

/* The first line of a section, or with a key the first line that has it (without regard to case). */
int SetupFindFirstLine(void *handle, const char *sectionName, const char *key, INFCONTEXT *context)
{
	struct inf_file *inf = handle;
	struct inf_section *section = find_section(inf, sectionName);
	int line;

	if (!section) {
		errno = (int)ERROR_SECTION_NOT_FOUND;
		return 0;
	}
	for (line = 0; line < section->count; line++) {
		if (!key || (section->lines[line].key && strcasecmp(section->lines[line].key, key) == 0)) {
			context->Inf = context->CurrentInf = inf;
			context->Section = (unsigned int)(section - inf->sections);
			context->Line = line;
			errno = ERROR_SUCCESS;
			return 1;
		}
	}
	errno = (int)ERROR_LINE_NOT_FOUND;
	return 0;
}

int SetupFindNextLine(const INFCONTEXT *contextIn, INFCONTEXT *contextOut)
{
	struct inf_file *inf = contextIn->Inf;

	if (contextIn->Line + 1 >= (unsigned int)inf->sections[contextIn->Section].count) {
		errno = (int)ERROR_LINE_NOT_FOUND;
		return 0;
	}
	*contextOut = *contextIn;
	contextOut->Line++;
	errno = ERROR_SUCCESS;
	return 1;
}

/* Field 0 is the line's key ("" without one), 1 the first field after it. */
int SetupGetStringField(const INFCONTEXT *context, int index, char *buffer, int size, int *requiredSize)
{
	struct inf_file *inf = context->Inf;
	struct inf_line *line = &inf->sections[context->Section].lines[context->Line];
	const char *text = index == 0 ? (line->key ? line->key : "") : (index > 0 && index <= line->count) ? line->fields[index - 1] : NULL;
	int needed;

	if (!text) {
		errno = ERROR_INVALID_PARAMETER;
		return 0;
	}
	needed = (int)strlen(text) + 1;
	if (requiredSize)
		*requiredSize = needed;
	if (buffer && size < needed) {
		errno = ERROR_INSUFFICIENT_BUFFER;
		return 0;
	}
	if (buffer)
		memcpy(buffer, text, needed);
	errno = ERROR_SUCCESS;
	return 1;
}

/* Copies an INF into <store>/inf as oemN.inf, with the first N not taken. */
int SetupCopyOEMInf(const char *source, const char *mediaLocation, int mediaType, int copyStyle,
	char *destination, int destinationSize, int *requiredSize, char **destinationComponent)
{
	char path[4096], name[64];
	int number = 0, needed, result;

	if (access(source, R_OK) != 0) {
		errno = ERROR_FILE_NOT_FOUND;
		return 0;
	}
	do {
		snprintf(name, sizeof name, "inf/oem%d.inf", number++);
		store_path(path, sizeof path, name);
	} while (access(path, F_OK) == 0);
	result = copy_file(source, path);
	if (result != ERROR_SUCCESS) {
		errno = result;
		return 0;
	}
	needed = (int)strlen(path) + 1;
	if (requiredSize)
		*requiredSize = needed;
	if (destination && destinationSize < needed) {
		errno = ERROR_INSUFFICIENT_BUFFER;
		return 0;
	}
	if (destination) {
		memcpy(destination, path, needed);
		if (destinationComponent)
			*destinationComponent = destination + (file_name(path) - path);
	}
	errno = ERROR_SUCCESS;
	return 1;
}

/* Runs an INF section: commandLine is "section mode path". The run is recorded as a
 * "section path" line in <store>/installed-sections. */
void InstallHinfSection(void *window, void *module, const char *commandLine, int show)
{
	char section[256], record[4096];
	int mode, consumed = 0, found;
	unsigned int errorLine;
	const char *path;
	struct inf_file *inf;
	FILE *file;

	if (sscanf(commandLine, "%255s %d %n", section, &mode, &consumed) < 2 || consumed == 0) {
		errno = ERROR_INVALID_PARAMETER;
		return;
	}
	path = commandLine + consumed;
	inf = SetupOpenInfFile(path, NULL, 2, &errorLine);
	if (inf == INVALID_HANDLE_VALUE)
		return;
	found = find_section(inf, section) != NULL;
	SetupCloseInfFile(inf);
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
