/*
 * Stand-in for the biometric device's native library BELVAFENAuthenticator (the fingerprint
 * scanner with its key vault and its true random source), which can't be had here. Built with
 * gcc into libBELVAFENAuthenticator.so beside the assemblies, it keeps the key vault in memory
 * while the program runs. Every finger scan matches and there is no crypto hardware: user keys
 * come from the system's random source, and an attestation is a plain hash of the command and
 * the account's user key. The structures are those of BiometricService's packets.
 */
#include <stdio.h>
#include <string.h>

enum { OK = 0, NOTFOUND = 404, CONFLICT = 409, INTERNAL_ERROR = 500 };

#define MAX_CHALLENGE 64
#define TEXT_SIZE 64
#define APPLICATION_SIZE 255
#define MAX_SIGNATURE 256
#define MAX_KEY 512
#define USER_KEY_LENGTH 128
#define ATTESTATION_LENGTH 32
#define MAX_ACCOUNTS 256

typedef struct {
    int length;
    unsigned char data[MAX_SIGNATURE];
} RSA_SignedCommand;

typedef struct {
    int length;
    unsigned char data[MAX_KEY];
    char expireTime[TEXT_SIZE];
} RSA_PublicKey;

typedef struct {
    int commandType;
    int challengeLength;
    unsigned char challenge[MAX_CHALLENGE];
    char timestamp[TEXT_SIZE];
    char applicationID[APPLICATION_SIZE];
    char userID[TEXT_SIZE];
    RSA_SignedCommand serverSignature;
} CommandPacket;

typedef struct {
    char userID[TEXT_SIZE];
    char applicationID[APPLICATION_SIZE];
    int serverKeyLength;
    RSA_PublicKey userKey;
} Account;

static Account vault[MAX_ACCOUNTS];
static int numAccounts;

static CommandPacket searchCommand;
static int searchNext;

int GetTrueRandom(unsigned char *buffer, int length)
{
    FILE *source = fopen("/dev/urandom", "rb");
    if (source == NULL)
        return INTERNAL_ERROR;
    size_t read = fread(buffer, 1, (size_t)length, source);
    fclose(source);
    return read == (size_t)length ? OK : INTERNAL_ERROR;
}

static int FindAccount(const CommandPacket *cmd)
{
    for (int i = 0; i < numAccounts; i++)
        if (strcmp(vault[i].userID, cmd->userID) == 0 && strcmp(vault[i].applicationID, cmd->applicationID) == 0)
            return i;
    return -1;
}

/* FNV-1a, continued from hash over length bytes of data. */
static unsigned long long Hash(unsigned long long hash, const void *data, size_t length)
{
    const unsigned char *bytes = data;
    for (size_t i = 0; i < length; i++) {
        hash ^= bytes[i];
        hash *= 1099511628211ULL;
    }
    return hash;
}

/* The attestation of a command by an account: four hashes of the command and the user key. */
static void Attest(const CommandPacket *cmd, const Account *account, RSA_SignedCommand *attestation)
{
    attestation->length = ATTESTATION_LENGTH;
    for (int block = 0; block < ATTESTATION_LENGTH / 8; block++) {
        unsigned long long hash = Hash(14695981039346656037ULL, &block, sizeof block);
        hash = Hash(hash, &cmd->commandType, sizeof cmd->commandType);
        hash = Hash(hash, cmd->challenge, (size_t)cmd->challengeLength);
        hash = Hash(hash, cmd->timestamp, strlen(cmd->timestamp));
        hash = Hash(hash, account->userKey.data, (size_t)account->userKey.length);
        memcpy(attestation->data + block * 8, &hash, 8);
    }
}

/* A fresh user key, expiring at newExpireTime when that is given, else at expireTime. */
static int NewUserKey(Account *account, const char *newExpireTime, const char *expireTime)
{
    char expire[TEXT_SIZE]; /* expireTime may be the account's own, so it is copied first */
    snprintf(expire, sizeof expire, "%s", newExpireTime != NULL && newExpireTime[0] != '\0' ? newExpireTime : expireTime);
    snprintf(account->userKey.expireTime, TEXT_SIZE, "%s", expire);
    account->userKey.length = USER_KEY_LENGTH;
    return GetTrueRandom(account->userKey.data, USER_KEY_LENGTH);
}

int CreateUser(const CommandPacket *cmd, const char *callingPageOrigin, const char *newExpireTime,
               const RSA_PublicKey *serverPublicKey, RSA_PublicKey *userPublicKey, RSA_SignedCommand *userAttestation)
{
    (void)callingPageOrigin;
    if (FindAccount(cmd) >= 0)
        return CONFLICT;
    if (numAccounts == MAX_ACCOUNTS)
        return INTERNAL_ERROR;

    Account *account = &vault[numAccounts];
    snprintf(account->userID, TEXT_SIZE, "%s", cmd->userID);
    snprintf(account->applicationID, APPLICATION_SIZE, "%s", cmd->applicationID);
    account->serverKeyLength = serverPublicKey->length;
    if (NewUserKey(account, newExpireTime, serverPublicKey->expireTime) != OK)
        return INTERNAL_ERROR;
    numAccounts++;

    *userPublicKey = account->userKey;
    Attest(cmd, account, userAttestation);
    return OK;
}

int IdentityVerification(const CommandPacket *cmd, const char *callingPageOrigin, RSA_SignedCommand *userAttestation)
{
    (void)callingPageOrigin;
    int index = FindAccount(cmd);
    if (index < 0)
        return NOTFOUND;
    Attest(cmd, &vault[index], userAttestation);
    return OK;
}

int UpdateUserKey(const CommandPacket *cmd, const char *callingPageOrigin, const char *newExpireTime,
                  RSA_PublicKey *userPublicKey, RSA_SignedCommand *userAttestation)
{
    (void)callingPageOrigin;
    int index = FindAccount(cmd);
    if (index < 0)
        return NOTFOUND;
    Account *account = &vault[index];
    if (NewUserKey(account, newExpireTime, account->userKey.expireTime) != OK)
        return INTERNAL_ERROR;
    *userPublicKey = account->userKey;
    Attest(cmd, account, userAttestation);
    return OK;
}

int DeleteUser(const CommandPacket *cmd, const char *callingPageOrigin)
{
    (void)callingPageOrigin;
    int index = FindAccount(cmd);
    if (index < 0)
        return NOTFOUND;
    numAccounts--;
    memmove(&vault[index], &vault[index + 1], (size_t)(numAccounts - index) * sizeof(Account));
    return OK;
}

int DeleteAllUsers(void)
{
    numAccounts = 0;
    return OK;
}

int GetNumAccounts(int *count)
{
    *count = numAccounts;
    return OK;
}

/* info is the length of the server key given at enrolment. */
int GetAccountInfo(int index, char *name, int nameCapacity, char *server, int serverCapacity, int *info)
{
    if (index < 0 || index >= numAccounts)
        return NOTFOUND;
    snprintf(name, (size_t)nameCapacity, "%s", vault[index].userID);
    snprintf(server, (size_t)serverCapacity, "%s", vault[index].applicationID);
    *info = vault[index].serverKeyLength;
    return OK;
}

int Search_Start(const CommandPacket *cmd, const char *callingPageOrigin)
{
    (void)callingPageOrigin;
    searchCommand = *cmd;
    searchNext = 0;
    return OK;
}

/* The next account of the search command's application, NOTFOUND past the last. */
int Search_GetNext(char *userID, int capacity, RSA_SignedCommand *userAttestation)
{
    while (searchNext < numAccounts) {
        const Account *account = &vault[searchNext++];
        if (strcmp(account->applicationID, searchCommand.applicationID) == 0) {
            snprintf(userID, (size_t)capacity, "%s", account->userID);
            Attest(&searchCommand, account, userAttestation);
            return OK;
        }
    }
    return NOTFOUND;
}
