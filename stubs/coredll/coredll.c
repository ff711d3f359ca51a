/*
 * Stand-in for the device's OS library coredll.dll, built as libcoredll.so beside the program.
 * It exports only what the program calls, with the signatures the program declares.
 *
 * PlaySound and CreateProcess are device services: each only writes one line to stderr saying
 * what it was asked and returns TRUE, so CloseHandle has nothing to close. The GDI calls that
 * ScreenCapture makes do the real work over X11: a window DC reads a window's pixels with
 * XGetImage, and a memory DC holds a DIB.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>

#define SND_MEMORY 0x0004
#define LMEM_ZEROINIT 0x40

/* Mono's embedding API, exported by the mono executable that loads this library. */
extern void *mono_image_loaded(const char *name);
extern void *mono_class_from_name(void *image, const char *name_space, const char *name);
extern void *mono_class_get_method_from_name(void *klass, const char *name, int param_count);
extern void *mono_runtime_invoke(void *method, void *obj, void **params, void **exc);

typedef struct
{
	int width;
	int height; /* as the header gives it: positive for bottom-up rows */
	int bit_count;
	int stride;
	unsigned char *bits;
} DibSection;

typedef struct
{
	Window window;     /* a window DC when window != 0 */
	DibSection *selected; /* a memory DC's bitmap */
	DibSection *stock;    /* the 1 x 1 bitmap a memory DC starts with */
} DeviceContext;

typedef struct
{
	int32_t size;
	int32_t width;
	int32_t height;
	uint16_t planes;
	uint16_t bit_count;
	int32_t compression;
	int32_t image_size;
	int32_t x_pels_per_meter;
	int32_t y_pels_per_meter;
	uint32_t colors_used;
	uint32_t colors_important;
} BitmapInfoHeader;

static Display *display;
static int x_error;

static Display *get_display(void)
{
	if (display == NULL)
		display = XOpenDisplay(NULL);
	return display;
}

static int record_x_error(Display *d, XErrorEvent *e)
{
	(void)d;
	x_error = e->error_code;
	return 0;
}

/* A WAV in memory carries its length in its RIFF header. */
int PlaySound(const void *sound, void *module, int flags)
{
	(void)module;
	if (flags & SND_MEMORY)
	{
		const unsigned char *b = sound;
		uint32_t length = b == NULL ? 0 : (uint32_t)(b[4] | b[5] << 8 | b[6] << 16 | (uint32_t)b[7] << 24) + 8;
		fprintf(stderr, "coredll: PlaySound: %u bytes from memory\n", length);
	}
	else
	{
		fprintf(stderr, "coredll: PlaySound: file %s\n", sound == NULL ? "(none)" : (const char *)sound);
	}
	return 1;
}

intptr_t CreateProcess(const char *image_name, const char *command_line, void *process_attributes,
	void *thread_attributes, int inherit_handles, int creation_flags, void *environment,
	void *current_directory, void *startup_info, void *process_information)
{
	(void)process_attributes; (void)thread_attributes; (void)inherit_handles; (void)creation_flags;
	(void)environment; (void)current_directory; (void)startup_info; (void)process_information;
	fprintf(stderr, "coredll: CreateProcess: %s %s\n", image_name ? image_name : "", command_line ? command_line : "");
	return 1;
}

/* No process is started, so there is no handle to close. */
int CloseHandle(void *handle)
{
	return handle != NULL;
}

/* The window that holds mouse capture, as Mono's XplatUI.GrabInfo tells it. */
intptr_t GetCapture(void)
{
	void *image = mono_image_loaded("System.Windows.Forms");
	void *klass = image ? mono_class_from_name(image, "System.Windows.Forms", "XplatUI") : NULL;
	void *method = klass ? mono_class_get_method_from_name(klass, "GrabInfo", 3) : NULL;
	intptr_t handle = 0;
	unsigned char confined = 0;
	int32_t area[4] = { 0, 0, 0, 0 };
	void *args[3] = { &handle, &confined, area };
	if (method != NULL)
		mono_runtime_invoke(method, NULL, args, NULL);
	return handle;
}

void *LocalAlloc(uint32_t flags, int bytes)
{
	return (flags & LMEM_ZEROINIT) ? calloc(1, (size_t)bytes) : malloc((size_t)bytes);
}

void *LocalFree(void *p)
{
	free(p);
	return NULL;
}

void *GetDC(intptr_t hwnd)
{
	Display *d = get_display();
	DeviceContext *dc;
	if (d == NULL)
		return NULL;
	dc = calloc(1, sizeof(DeviceContext));
	dc->window = hwnd != 0 ? (Window)hwnd : DefaultRootWindow(d);
	return dc;
}

void ReleaseDC(intptr_t hwnd, DeviceContext *dc)
{
	(void)hwnd;
	free(dc);
}

static DibSection *new_dib(int width, int height, int bit_count)
{
	DibSection *dib = calloc(1, sizeof(DibSection));
	int rows = height < 0 ? -height : height;
	dib->width = width;
	dib->height = height;
	dib->bit_count = bit_count;
	dib->stride = (width * bit_count + 31) / 32 * 4;
	dib->bits = calloc((size_t)rows, (size_t)dib->stride);
	return dib;
}

void *CreateCompatibleDC(void *hdc)
{
	DeviceContext *dc = calloc(1, sizeof(DeviceContext));
	(void)hdc;
	dc->stock = new_dib(1, 1, 1);
	dc->selected = dc->stock;
	return dc;
}

void *CreateDIBSection(void *hdc, const BitmapInfoHeader *info, uint32_t usage, void **bits,
	void *section, uint32_t offset)
{
	DibSection *dib;
	(void)hdc; (void)usage; (void)section; (void)offset;
	if (info == NULL || info->width <= 0 || info->height == 0 || info->bit_count == 0)
		return NULL;
	dib = new_dib(info->width, info->height, info->bit_count);
	if (bits != NULL)
		*bits = dib->bits;
	return dib;
}

void *SelectObject(DeviceContext *dc, DibSection *object)
{
	DibSection *previous;
	if (dc == NULL || dc->window != 0 || object == NULL)
		return NULL;
	previous = dc->selected;
	dc->selected = object;
	return previous;
}

void DeleteObject(DibSection *object)
{
	if (object == NULL)
		return;
	free(object->bits);
	free(object);
}

void DeleteDC(DeviceContext *dc)
{
	if (dc == NULL)
		return;
	DeleteObject(dc->stock);
	free(dc);
}

static int mask_shift(unsigned long mask)
{
	int shift = 0;
	while (mask != 0 && !(mask & 1))
	{
		mask >>= 1;
		shift++;
	}
	return shift;
}

static int clip(int *start, int *length, int low, int high)
{
	int end = *start + *length;
	if (*start < low)
		*start = low;
	if (end > high)
		end = high;
	*length = end - *start;
	return *length > 0;
}

/* Copies a window's pixels into the 24-bit DIB selected into a memory DC. */
int BitBlt(DeviceContext *dest, int x, int y, int width, int height, DeviceContext *src, int src_x,
	int src_y, uint32_t rop)
{
	Display *d = get_display();
	XWindowAttributes attributes;
	Window root, child;
	int root_x, root_y, sx, sy, w, h, row, col, rows, r_shift, g_shift, b_shift;
	int (*previous)(Display *, XErrorEvent *);
	DibSection *dib;
	XImage *image = NULL;
	(void)rop;
	if (d == NULL || dest == NULL || src == NULL || src->window == 0 || dest->window != 0)
		return 0;
	dib = dest->selected;
	if (dib == NULL || dib->bit_count != 24)
		return 0;
	rows = dib->height < 0 ? -dib->height : dib->height;
	XSync(d, False);
	x_error = 0;
	previous = XSetErrorHandler(record_x_error);
	if (XGetWindowAttributes(d, src->window, &attributes))
	{
		root = attributes.root;
		XTranslateCoordinates(d, src->window, root, 0, 0, &root_x, &root_y, &child);
		sx = src_x;
		sy = src_y;
		w = width;
		h = height;
		/* Within the window, on the screen, and inside the DIB. */
		if (clip(&sx, &w, 0, attributes.width) && clip(&sy, &h, 0, attributes.height)
			&& clip(&sx, &w, -root_x, WidthOfScreen(attributes.screen) - root_x)
			&& clip(&sy, &h, -root_y, HeightOfScreen(attributes.screen) - root_y)
			&& clip(&sx, &w, src_x - x, src_x - x + dib->width)
			&& clip(&sy, &h, src_y - y, src_y - y + rows))
			image = XGetImage(d, src->window, sx, sy, (unsigned)w, (unsigned)h, AllPlanes, ZPixmap);
	}
	XSync(d, False);
	XSetErrorHandler(previous);
	if (image == NULL || x_error != 0)
	{
		if (image != NULL)
			XDestroyImage(image);
		return 0;
	}
	r_shift = mask_shift(image->red_mask);
	g_shift = mask_shift(image->green_mask);
	b_shift = mask_shift(image->blue_mask);
	for (row = 0; row < h; row++)
	{
		int dy = y + sy - src_y + row;
		unsigned char *line = dib->bits + (size_t)(dib->height > 0 ? rows - 1 - dy : dy) * dib->stride;
		for (col = 0; col < w; col++)
		{
			unsigned long pixel = XGetPixel(image, col, row);
			unsigned char *p = line + (x + sx - src_x + col) * 3;
			p[0] = (unsigned char)((pixel & image->blue_mask) >> b_shift);
			p[1] = (unsigned char)((pixel & image->green_mask) >> g_shift);
			p[2] = (unsigned char)((pixel & image->red_mask) >> r_shift);
		}
	}
	XDestroyImage(image);
	return 1;
}
