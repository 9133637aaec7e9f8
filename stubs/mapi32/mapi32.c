/* Stand-in for Simple MAPI (mapi32.dll), which Windows hands on to the user's mail program.
 * MAPISendMail writes the message it is given to a new file in the folder that MAPI_OUTBOX names,
 * and returns 0; without MAPI_OUTBOX it returns MAPI_E_FAILURE, as Windows does when no mail program
 * is set up. The structures are laid out as Simple MAPI lays them out on Windows. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <time.h>
#include <unistd.h>

typedef uint32_t ULONG; /* 32 bits on Windows, in 64-bit programs too */

typedef struct {
    ULONG ulReserved;
    ULONG ulRecipClass;
    char *lpszName;
    char *lpszAddress;
    ULONG ulEIDSize;
    void *lpEntryID;
} MapiRecipDesc;

typedef struct {
    ULONG ulReserved;
    ULONG flFlags;
    ULONG nPosition;
    char *lpszPathName;
    char *lpszFileName;
    void *lpFileType;
} MapiFileDesc;

typedef struct {
    ULONG ulReserved;
    char *lpszSubject;
    char *lpszNoteText;
    char *lpszMessageType;
    char *lpszDateReceived;
    char *lpszConversationID;
    ULONG flFlags;
    MapiRecipDesc *lpOriginator;
    ULONG nRecipCount;
    MapiRecipDesc *lpRecips;
    ULONG nFileCount;
    MapiFileDesc *lpFiles;
} MapiMessage;

#define SUCCESS_SUCCESS 0
#define MAPI_E_FAILURE 2

static const char *text(const char *value)
{
    return value != NULL ? value : "";
}

ULONG MAPISendMail(uintptr_t session, uintptr_t uiParam, MapiMessage *message, ULONG flags, ULONG reserved)
{
    static int sent = 0;
    const char *outbox = getenv("MAPI_OUTBOX");
    char path[4096];
    FILE *file;
    ULONG i;

    if (outbox == NULL || *outbox == '\0')
        return MAPI_E_FAILURE;
    snprintf(path, sizeof path, "%s/message-%ld-%d-%d.txt", outbox, (long)time(NULL), (int)getpid(), ++sent);
    file = fopen(path, "w");
    if (file == NULL)
        return MAPI_E_FAILURE;
    for (i = 0; i < message->nRecipCount; i++)
        fprintf(file, "To: %s %s\n", text(message->lpRecips[i].lpszName), text(message->lpRecips[i].lpszAddress));
    fprintf(file, "Subject: %s\n", text(message->lpszSubject));
    fprintf(file, "Body: %s\n", text(message->lpszNoteText));
    for (i = 0; i < message->nFileCount; i++)
        fprintf(file, "Attachment: %s\n", text(message->lpFiles[i].lpszPathName));
    fclose(file);
    return SUCCESS_SUCCESS;
}
