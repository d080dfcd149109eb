/*
 * The setupapi stand-in's INF reading functions (see setupapi.c), for the stand-ins that read
 * INF files: the setupapi.h declarations of the Windows SDK that the library calls.
 */
#ifndef STUB_SETUPAPI_H
#define STUB_SETUPAPI_H

typedef struct {
	void *Inf;
	void *CurrentInf;
	unsigned int Section;
	unsigned int Line;
} INFCONTEXT;

#define INVALID_HANDLE_VALUE ((void *)-1)

void *SetupOpenInfFile(const char *fileName, const char *infClass, int infStyle, unsigned int *errorLine);
void SetupCloseInfFile(void *handle);
int SetupFindFirstLine(void *handle, const char *sectionName, const char *key, INFCONTEXT *context);
int SetupFindNextLine(const INFCONTEXT *contextIn, INFCONTEXT *contextOut);
int SetupGetStringField(const INFCONTEXT *context, int index, char *buffer, int size, int *requiredSize);

#endif
