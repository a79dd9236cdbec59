/*
 * Stand-in for the phone's native DLLs (coredll.dll, aygshell.dll) so that the client runs on
 * Linux under Mono. The build compiles this file into libcoredll.so, libCoredll.so and
 * libaygshell.so; only the entry points that the client calls are here. Strings travel as
 * UTF-16, as on the phone.
 */
#include <stdio.h>
#include <stdlib.h>
#include <stdint.h>
#include <string.h>

typedef uint16_t WCHAR;

static void copy_wide(WCHAR *target, const char *text, unsigned int capacity)
{
	unsigned int i;
	for (i = 0; text[i] != '\0' && i + 1 < capacity; i++)
		target[i] = (WCHAR)(unsigned char)text[i];
	target[i] = 0;
}

/* SPI_GETPLATFORMTYPE (0x0101) answers "PocketPC". */
int SystemParametersInfoW(unsigned int action, unsigned int param, WCHAR *value, unsigned int winIni)
{
	if (action != 0x0101 || value == NULL)
		return 0;
	copy_wide(value, "PocketPC", param);
	return 1;
}

/* Folder 26 (application data) is the user's home folder; the managed buffer holds 255 chars. */
int SHGetSpecialFolderPath(int owner, WCHAR *path, int folder, int create)
{
	const char *home = getenv("HOME");
	if (folder != 26 || home == NULL)
		return 0;
	copy_wide(path, home, 255);
	return 1;
}

void *FindWindow(const void *className, const void *windowName)
{
	return NULL;
}

unsigned int SendMessage(void *window, unsigned int message, unsigned int wParam, unsigned int lParam)
{
	fprintf(stderr, "phone: SendMessage(%p, 0x%x)\n", window, message);
	return 0;
}

int NLedSetDevice(short id, const int32_t *settings)
{
	fprintf(stderr, "phone: NLedSetDevice(%d, led %d, %s)\n", id, settings[0], settings[1] ? "on" : "off");
	return 1;
}

int Vibrate(int cycles, void *pulses, unsigned int repeat, unsigned int timeout)
{
	fprintf(stderr, "phone: Vibrate\n");
	return 1;
}

int VibrateStop(void)
{
	fprintf(stderr, "phone: VibrateStop\n");
	return 1;
}

int SHFullScreen(void *window, int state)
{
	return 1;
}

/* Every metric answers 100, so Scale reads as 1.0. */
int SHGetUIMetrics(int metric, int *result, int size, int required)
{
	*result = 100;
	return 0;
}
