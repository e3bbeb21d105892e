/*
 * Stand-in for the ID-card reader device: its driver libraries sdtapi.dll and wltrs.dll
 * (Windows only, not served). Exports the functions 001_VOCore/src/VOCore/PicCard/PICReader.cs
 * declares and answers with the device's result codes; VOCore.dll.config maps both names here.
 *
 * The card "on the reader" is a UTF-8 text file named by the environment variable IDCARD_FILE,
 * one field a line as KEY=value, keys as in PidCardInfStruct:
 *   NAME SEX NATION BIRTHDAY ADDRESS IC_NO DEPARTMENT STARTDATE ENDDATE
 * No variable or no such file: no card on the reader. The photo is not decoded: GetBmp writes a
 * blank image of the card photo's size.
 *
 * Build: gcc -shared -fPIC -o libIdCardReader.so IdCardReader.c
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define RC_OK 144          /* 0x90 */
#define RC_FOUND 159       /* 0x9F */
#define RC_PORT 1          /* port not open or not valid */
#define RC_NO_CARD 128     /* 0x80 find card failed */
#define RC_SELECT 129      /* 0x81 select card failed */
#define RC_READ 65         /* 0x41 read failed */

static unsigned int baud = 115200;

/* iIfOpen=1 says the caller opened the port with SDT_OpenPort, which this device's users here
 * never call; iIfOpen=0 makes the call open and close the port itself. */
static int port_ok(int port, int ifOpen)
{
    return ((port >= 1 && port <= 16) || port == 1001) && ifOpen == 0;
}

static FILE *open_card(void)
{
    const char *path = getenv("IDCARD_FILE");
    return path ? fopen(path, "rb") : NULL;
}

/* Writes UTF-8 text as UTF-16LE into a slot of len bytes, padded with spaces. */
static void put_field(unsigned char *slot, int len, const char *s)
{
    const unsigned char *p = (const unsigned char *)s;
    int n = 0;
    while (*p && n + 2 <= len) {
        unsigned int c = *p++;
        if (c >= 0xE0 && p[0] && p[1]) {
            c = ((c & 0x0F) << 12) | ((p[0] & 0x3F) << 6) | (p[1] & 0x3F);
            p += 2;
        } else if (c >= 0xC0 && p[0]) {
            c = ((c & 0x1F) << 6) | (p[0] & 0x3F);
            p += 1;
        }
        slot[n++] = c & 0xFF;
        slot[n++] = (c >> 8) & 0xFF;
    }
    for (; n + 2 <= len; n += 2) {
        slot[n] = ' ';
        slot[n + 1] = 0;
    }
}

int SDT_GetCOMBaud(int port, unsigned int *puiBaudRate)
{
    if (port < 1 || port > 16) return RC_PORT;
    *puiBaudRate = baud;
    return RC_OK;
}

int SDT_SetCOMBaud(int port, unsigned int uiCurrBaud, unsigned int uiSetBaud)
{
    if (port < 1 || port > 16 || uiCurrBaud != baud) return RC_PORT;
    baud = uiSetBaud;
    return RC_OK;
}

int SDT_GetSAMIDToStr(int port, char *pcSAMID, int iIfOpen)
{
    if (!port_ok(port, iIfOpen)) return RC_PORT;
    strcpy(pcSAMID, "IdCardReader stand-in");
    return RC_OK;
}

int SDT_StartFindIDCard(int port, unsigned char *pucManaInfo, int iIfOpen)
{
    FILE *f;
    if (!port_ok(port, iIfOpen)) return RC_PORT;
    if (!(f = open_card())) return RC_NO_CARD;
    fclose(f);
    memset(pucManaInfo, 0, 4);
    return RC_FOUND;
}

int SDT_SelectIDCard(int port, unsigned char *pucManaMsg, int iIfOpen)
{
    FILE *f;
    if (!port_ok(port, iIfOpen)) return RC_PORT;
    if (!(f = open_card())) return RC_SELECT;
    fclose(f);
    memset(pucManaMsg, 0, 8);
    return RC_OK;
}

int SDT_ReadBaseMsg(int port, unsigned char *pucCHMsg, unsigned int *puiCHMsgLen,
                    unsigned char *pucPHMsg, unsigned int *puiPHMsgLen, int iIfOpen)
{
    /* key, offset and width of each field in the 256-byte text block */
    static const struct { const char *key; int off, len; } fields[] = {
        {"NAME", 0, 30}, {"SEX", 30, 2}, {"NATION", 32, 4}, {"BIRTHDAY", 36, 16},
        {"ADDRESS", 52, 70}, {"IC_NO", 122, 36}, {"DEPARTMENT", 158, 30},
        {"STARTDATE", 188, 16}, {"ENDDATE", 204, 16}};
    char line[512];
    FILE *f;
    int i;
    if (!port_ok(port, iIfOpen)) return RC_PORT;
    if (!(f = open_card())) return RC_READ;
    for (i = 0; i < 9; i++) put_field(pucCHMsg + fields[i].off, fields[i].len, "");
    memset(pucCHMsg + 220, 0, 36);
    while (fgets(line, sizeof line, f)) {
        char *eq = strchr(line, '=');
        if (!eq) continue;
        *eq = 0;
        eq[1 + strcspn(eq + 1, "\r\n")] = 0;
        for (i = 0; i < 9; i++)
            if (strcmp(line, fields[i].key) == 0) put_field(pucCHMsg + fields[i].off, fields[i].len, eq + 1);
    }
    fclose(f);
    *puiCHMsgLen = 256;
    memset(pucPHMsg, 0, 1024);
    *puiPHMsgLen = 1024;
    return RC_OK;
}

int SDT_ReadBaseFPMsg(int port, unsigned char *pucCHMsg, unsigned int *puiCHMsgLen,
                      unsigned char *pucPHMsg, unsigned int *puiPHMsgLen,
                      unsigned char *pucFPMsg, unsigned int *puiFPMsgLen, int iIfOpen)
{
    (void)pucFPMsg;
    *puiFPMsgLen = 0;
    return SDT_ReadBaseMsg(port, pucCHMsg, puiCHMsgLen, pucPHMsg, puiPHMsgLen, iIfOpen);
}

int SDT_ReadNewAppMsg(int port, unsigned char *pucAppMsg, unsigned int *puiAppMsgLen, int iIfOpen)
{
    (void)pucAppMsg;
    if (!port_ok(port, iIfOpen)) return RC_PORT;
    *puiAppMsgLen = 0;
    return 145; /* 0x91: no newer address on the card */
}

/* Decodes the .wlt photo into a .bmp beside it: 1 ok, -2 not a .wlt name, -3 can't open. */
int GetBmp(const char *pucphmsg, int intf)
{
    static const int w = 102, h = 126, row = 308;
    unsigned char head[54] = {'B', 'M'};
    unsigned char line[308];
    char bmp[1024];
    size_t n = strlen(pucphmsg);
    FILE *in, *out;
    int i, v;
    (void)intf;
    if (n < 4 || n >= sizeof bmp || strcmp(pucphmsg + n - 4, ".wlt") != 0) return -2;
    if (!(in = fopen(pucphmsg, "rb"))) return -3;
    fclose(in);
    strcpy(bmp, pucphmsg);
    strcpy(bmp + n - 4, ".bmp");
    if (!(out = fopen(bmp, "wb"))) return -3;
    /* header: file size, pixel offset, info size, width, height, planes, 24 bits */
    v = 54 + row * h;
    for (i = 0; i < 4; i++) {
        head[2 + i] = (v >> (8 * i)) & 0xFF;
        head[18 + i] = (w >> (8 * i)) & 0xFF;
        head[22 + i] = (h >> (8 * i)) & 0xFF;
    }
    head[10] = 54; head[14] = 40; head[26] = 1; head[28] = 24;
    fwrite(head, 1, 54, out);
    memset(line, 0xF0, sizeof line);
    for (i = 0; i < h; i++) fwrite(line, 1, row, out);
    fclose(out);
    return 1;
}
