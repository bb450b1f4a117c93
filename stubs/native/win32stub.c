/*
 * Stand-in for the Windows DLLs that the runtime and bControls call through P/Invoke:
 * coredll.dll (also spelt CoreDll.dll) of handheld Windows and Msimg32.dll of desktop Windows.
 * Built with gcc into libwin32stub.so; the dllmap entries in B4Pruntime.exe.config and
 * bControls.dll.config send the three DLL names here under Mono.
 *
 * CreateProcess, WaitForSingleObject, GetLastError: the Shell keyword (ckwShell.cs).
 * GradientFill: the gradient items of a bList (_Win32Helper.cs, _Gradient.Fill), drawn through
 * libgdiplus on the handle that Graphics.GetHdc returns.
 */
#include <errno.h>
#include <spawn.h>
#include <stdlib.h>
#include <string.h>
#include <sys/wait.h>
#include <time.h>

extern char **environ;

static __thread int lastError;

int GetLastError(void)
{
	return lastError;
}

/* PROCESS_INFORMATION: both handles are the process id here. */
typedef struct
{
	void *hProcess;
	void *hThread;
	int dwProcessId;
	int dwThreadId;
} PROCESS_INFORMATION;

/*
 * Starts imageName (searched on PATH when it has no '/') with the arguments in cmdLine, split at
 * blanks outside double quotes. Returns nonzero on success; on failure GetLastError gives the
 * errno value.
 */
int CreateProcess(const char *imageName, const char *cmdLine, void *processAttributes,
	void *threadAttributes, int inheritHandles, int creationFlags, void *environment,
	const char *currentDir, void *startupInfo, PROCESS_INFORMATION *pi)
{
	size_t len = cmdLine ? strlen(cmdLine) : 0;
	char *buf = malloc(len + 1);
	char **argv = malloc((len / 2 + 3) * sizeof(char *));
	int argc = 0;
	const char *s = cmdLine;
	char *d = buf;
	pid_t pid;
	int rc;

	argv[argc++] = (char *)imageName;
	while (s && *s)
	{
		int quoted = 0;
		while (*s == ' ' || *s == '\t')
			s++;
		if (!*s)
			break;
		argv[argc++] = d;
		while (*s && (quoted || (*s != ' ' && *s != '\t')))
		{
			if (*s == '"')
				quoted = !quoted;
			else
				*d++ = *s;
			s++;
		}
		*d++ = 0;
	}
	argv[argc] = NULL;

	rc = posix_spawnp(&pid, imageName, NULL, NULL, argv, environ);
	free(argv);
	free(buf);
	if (rc != 0)
	{
		lastError = rc;
		return 0;
	}
	if (pi)
	{
		pi->hProcess = pi->hThread = (void *)(long)pid;
		pi->dwProcessId = pi->dwThreadId = pid;
	}
	return 1;
}

#define WAIT_OBJECT_0 0
#define WAIT_TIMEOUT 0x102
#define WAIT_FAILED 0xFFFFFFFF

/*
 * Waits up to milliseconds (-1: no limit) for the process whose handle CreateProcess gave.
 * A process that was already reaped counts as ended.
 */
unsigned int WaitForSingleObject(void *handle, int milliseconds)
{
	pid_t pid = (pid_t)(long)handle;
	struct timespec tick = { 0, 10 * 1000 * 1000 };
	int waited = 0;

	for (;;)
	{
		int status;
		pid_t r = waitpid(pid, &status, milliseconds == -1 ? 0 : WNOHANG);
		if (r == pid || (r < 0 && errno == ECHILD))
			return WAIT_OBJECT_0;
		if (r < 0 && errno != EINTR)
		{
			lastError = errno;
			return WAIT_FAILED;
		}
		if (r == 0)
		{
			if (waited >= milliseconds)
				return WAIT_TIMEOUT;
			nanosleep(&tick, NULL);
			waited += 10;
		}
	}
}

/* TRIVERTEX and GRADIENT_RECT as _Win32Helper lays them out. */
typedef struct
{
	int x;
	int y;
	unsigned short Red;
	unsigned short Green;
	unsigned short Blue;
	unsigned short Alpha;
} TRIVERTEX;

typedef struct
{
	unsigned int UpperLeft;
	unsigned int LowerRight;
} GRADIENT_RECT;

typedef struct
{
	int X;
	int Y;
	int Width;
	int Height;
} GpRect;

/* The libgdiplus flat API (GDI+ names; 0 is Ok). */
int GdipCreateFromHDC(void *hdc, void **graphics);
int GdipDeleteGraphics(void *graphics);
int GdipCreateLineBrushFromRectI(const GpRect *rect, unsigned int color1, unsigned int color2,
	int mode, int wrapMode, void **brush);
int GdipDeleteBrush(void *brush);
int GdipFillRectangleI(void *graphics, void *brush, int x, int y, int width, int height);

#define WrapModeTileFlipXY 3

/* The 16-bit channels back to an opaque ARGB colour (the alpha channel is not drawn). */
static unsigned int argb(const TRIVERTEX *v)
{
	return 0xFF000000u | (unsigned int)(v->Red >> 8) << 16 | (unsigned int)(v->Green >> 8) << 8
		| (unsigned int)(v->Blue >> 8);
}

/*
 * Fills each rectangle of the mesh with the gradient from its upper-left vertex's colour to its
 * lower-right vertex's colour, left to right (mode 0) or top to bottom (mode 1). The handle is the
 * libgdiplus graphics that Graphics.GetHdc returned; that one stays busy until ReleaseHdc, so
 * GdipCreateFromHDC gives a second graphics on the same image to draw with.
 */
int GradientFill(void *hdc, TRIVERTEX *vertex, unsigned int numVertex, GRADIENT_RECT *mesh,
	unsigned int numMesh, unsigned int mode)
{
	void *graphics = NULL;
	unsigned int i;
	int ok = 1;

	if (GdipCreateFromHDC(hdc, &graphics) != 0)
		return 0;
	for (i = 0; i < numMesh && ok; i++)
	{
		TRIVERTEX *a, *b;
		GpRect rect;
		void *brush = NULL;

		a = &vertex[mesh[i].UpperLeft];
		b = &vertex[mesh[i].LowerRight];
		rect.X = a->x;
		rect.Y = a->y;
		rect.Width = b->x - a->x;
		rect.Height = b->y - a->y;
		if (rect.Width <= 0 || rect.Height <= 0)
			continue;
		ok = GdipCreateLineBrushFromRectI(&rect, argb(a), argb(b), (int)mode, WrapModeTileFlipXY,
			&brush) == 0
			&& GdipFillRectangleI(graphics, brush, rect.X, rect.Y, rect.Width, rect.Height) == 0;
		if (brush)
			GdipDeleteBrush(brush);
	}
	GdipDeleteGraphics(graphics);
	return ok;
}
