/* Stand-in for the Windows IP Helper library (iphlpapi.dll): GetAdaptersInfo only, the one
 * function the network configuration library (006) reaches. The machine's adapters are the
 * lines of the adapter table $THREEG_NET_DIR/adapters (default /tmp/threeg-net/adapters), which
 * the netsh stand-in rewrites when an address is set. One line per adapter, tab separated:
 *   {GUID}  connection name  type (6 Ethernet, 71 Wi-Fi)  description  dhcp (0/1)  ip  mask  gateway
 * The structures follow the layout the managed declarations marshal (IntPtr-sized pointers). */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct ip_addr_string {
    struct ip_addr_string *Next;
    char IpAddress[16];
    char IpMask[16];
    int32_t Context;
} IP_ADDR_STRING;

typedef struct ip_adapter_info {
    struct ip_adapter_info *Next;
    int32_t ComboIndex;
    char AdapterName[260];
    char Description[132];
    uint32_t AddressLength;
    uint8_t Address[8];
    int32_t Index;
    uint32_t Type;
    uint32_t DhcpEnabled;
    void *CurrentIpAddress;
    IP_ADDR_STRING IpAddressList;
    IP_ADDR_STRING GatewayList;
    IP_ADDR_STRING DhcpServer;
    int32_t HaveWins;
    IP_ADDR_STRING PrimaryWinsServer;
    IP_ADDR_STRING SecondaryWinsServer;
    int32_t LeaseObtained;
    int32_t LeaseExpires;
} IP_ADAPTER_INFO;

#define ERROR_BUFFER_OVERFLOW 111
#define ERROR_INVALID_PARAMETER 87
#define ERROR_NO_DATA 232

static FILE *open_table(void)
{
    const char *dir = getenv("THREEG_NET_DIR");
    char path[1024];
    snprintf(path, sizeof path, "%s/adapters", dir && *dir ? dir : "/tmp/threeg-net");
    return fopen(path, "r");
}

static void copy(char *dst, size_t n, const char *src)
{
    strncpy(dst, src ? src : "", n - 1);
    dst[n - 1] = 0;
}

uint32_t GetAdaptersInfo(IP_ADAPTER_INFO *info, uint32_t *size)
{
    IP_ADAPTER_INFO rows[64];
    char line[1024];
    int count = 0;
    FILE *f;

    if (size == NULL)
        return ERROR_INVALID_PARAMETER;
    f = open_table();
    while (f && count < 64 && fgets(line, sizeof line, f)) {
        char *field[8] = {0};
        char *p = line;
        int i;
        line[strcspn(line, "\r\n")] = 0;
        for (i = 0; i < 8 && p; i++) {
            field[i] = p;
            p = strchr(p, '\t');
            if (p)
                *p++ = 0;
        }
        if (i < 8)
            continue;
        IP_ADAPTER_INFO *a = &rows[count];
        memset(a, 0, sizeof *a);
        a->Index = a->ComboIndex = count + 1;
        copy(a->AdapterName, sizeof a->AdapterName, field[0]);
        copy(a->Description, sizeof a->Description, field[3]);
        a->Type = (uint32_t)atoi(field[2]);
        a->AddressLength = 6;
        a->Address[0] = 0x02;
        a->Address[5] = (uint8_t)(count + 1);
        a->DhcpEnabled = atoi(field[4]) == 1;
        copy(a->IpAddressList.IpAddress, 16, field[5]);
        copy(a->IpAddressList.IpMask, 16, field[6]);
        copy(a->GatewayList.IpAddress, 16, field[7]);
        copy(a->GatewayList.IpMask, 16, "255.255.255.255");
        count++;
    }
    if (f)
        fclose(f);
    if (count == 0)
        return ERROR_NO_DATA;
    if (info == NULL || *size < count * sizeof(IP_ADAPTER_INFO)) {
        *size = count * sizeof(IP_ADAPTER_INFO);
        return ERROR_BUFFER_OVERFLOW;
    }
    for (int i = 0; i < count; i++) {
        info[i] = rows[i];
        info[i].Next = i + 1 < count ? &info[i + 1] : NULL;
    }
    return 0;
}
