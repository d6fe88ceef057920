/*
 * Stand-in for the camera vendor's USB camera library (MvUsbCam), which drives real devices and
 * is not rebuilt here. It exports, by the ordinals that the data model imports, only the calls
 * that the program makes, with cdecl and the signatures that NativeMethods declares.
 *
 * Connected cameras: the names in CAMERA_STUB_DEVICES, separated by ';', ids 0, 1, ... in that
 * order (none when unset or empty), read at Init. Each output command on a connected camera
 * appends one line to the file named by CAMERA_STUB_LOG, when set, and returns 0. A call before
 * Init or after Fini, or for an id that is not connected, returns a non-zero status, whose
 * reason GetErrText gives in words.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define NAME_SIZE 256   /* the size of the buffers that the data model hands in */
#define MAX_DEVICES 16

enum { OK = 0, NOT_INITIALISED = 1, NO_SUCH_DEVICE = 2 };

static int initialised;
static uint32_t device_count;
static char device_names[MAX_DEVICES][NAME_SIZE];

uint32_t stub_init(void) __asm__("\"#1000\"");
uint32_t stub_fini(void) __asm__("\"#1003\"");
uint32_t stub_get_device_count(uint32_t *count) __asm__("\"#1007\"");
uint32_t stub_get_device_name(uint32_t id, char *name) __asm__("\"#1008\"");
uint32_t stub_set_gpio(uint32_t id, int pin, int value) __asm__("\"#1005\"");
uint32_t stub_set_led(uint32_t id, uint32_t state) __asm__("\"#1015\"");
uint32_t stub_set_strobe_ctrl(uint32_t id, int state, int option) __asm__("\"#1018\"");
void stub_get_err_text(uint32_t status, char *text) __asm__("\"#121\"");

uint32_t stub_init(void)
{
    const char *list = getenv("CAMERA_STUB_DEVICES");
    device_count = 0;
    while (list && *list && device_count < MAX_DEVICES) {
        size_t span = strcspn(list, ";");
        size_t length = span < NAME_SIZE ? span : NAME_SIZE - 1;
        memcpy(device_names[device_count], list, length);
        device_names[device_count][length] = '\0';
        device_count++;
        list += span;
        if (*list == ';')
            list++;
    }
    initialised = 1;
    return OK;
}

uint32_t stub_fini(void)
{
    if (!initialised)
        return NOT_INITIALISED;
    initialised = 0;
    return OK;
}

uint32_t stub_get_device_count(uint32_t *count)
{
    if (!initialised)
        return NOT_INITIALISED;
    *count = device_count;
    return OK;
}

static uint32_t check(uint32_t id)
{
    if (!initialised)
        return NOT_INITIALISED;
    return id < device_count ? OK : NO_SUCH_DEVICE;
}

uint32_t stub_get_device_name(uint32_t id, char *name)
{
    uint32_t status = check(id);
    if (status == OK)
        strcpy(name, device_names[id]);
    return status;
}

/* Appends "<name> <output>" to the command log, and returns the status of the device check. */
static uint32_t send(uint32_t id, const char *output)
{
    uint32_t status = check(id);
    const char *path = getenv("CAMERA_STUB_LOG");
    if (status == OK && path && *path) {
        FILE *log = fopen(path, "a");
        if (log) {
            fprintf(log, "%s %s\n", device_names[id], output);
            fclose(log);
        }
    }
    return status;
}

uint32_t stub_set_gpio(uint32_t id, int pin, int value)
{
    char output[32];
    snprintf(output, sizeof output, "gpio %d %d", pin, value ? 1 : 0);
    return send(id, output);
}

uint32_t stub_set_led(uint32_t id, uint32_t state)
{
    return send(id, state ? "led 1" : "led 0");
}

uint32_t stub_set_strobe_ctrl(uint32_t id, int state, int option)
{
    (void)option;
    return send(id, state ? "strobe 1" : "strobe 0");
}

void stub_get_err_text(uint32_t status, char *text)
{
    const char *reason;
    switch (status) {
    case OK: reason = "No error"; break;
    case NOT_INITIALISED: reason = "The library is not initialised"; break;
    case NO_SUCH_DEVICE: reason = "No camera is connected with that id"; break;
    default: reason = "Unknown error"; break;
    }
    strcpy(text, reason);
}
