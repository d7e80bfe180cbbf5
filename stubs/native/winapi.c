/* Stand-in for the Windows API entry points the client P/Invokes (kernel32 CreateEvent/OpenEvent,
 * user32 PostQuitMessage/GetWindowDC/ReleaseDC/SendMessage/GetComboBoxInfo/FlashWindowEx, winmm PlaySound)
 * under Mono on Linux. Each call is carried out by Mono's own runtime and WinForms through the embedding
 * API, whose symbols the mono binary exports. Mapped from kernel32/user32/winmm by <dllmap> in the .exe.config. */
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>

typedef struct _Mono Mono;
extern Mono *mono_get_corlib(void), *mono_image_loaded(const char *), *mono_domain_get(void);
extern Mono *mono_class_from_name(Mono *, const char *, const char *);
extern Mono *mono_class_get_method_from_name(Mono *, const char *, int);
extern Mono *mono_class_get_field_from_name(Mono *, const char *);
extern Mono *mono_object_get_class(Mono *), *mono_string_new(Mono *, const char *);
extern Mono *mono_runtime_invoke(Mono *, void *, void **, Mono **);
extern void *mono_object_unbox(Mono *);
extern void mono_field_get_value(Mono *, Mono *, void *);
extern uint32_t mono_gchandle_new(Mono *, int);
extern Mono *mono_gchandle_get_target(uint32_t);
extern void mono_gchandle_free(uint32_t);

typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { int32_t cbSize; RECT rcItem, rcButton; int32_t stateButton; void *hwndCombo, *hwndItem, *hwndList; } COMBOBOXINFO;

/* Calls a static (obj NULL) or instance method of a class in a loaded assembly (NULL: corlib). */
static Mono *call(const char *asm_name, const char *ns, const char *cls, const char *name, int argc, void *obj, void **args)
{
	Mono *img = asm_name ? mono_image_loaded(asm_name) : mono_get_corlib();
	Mono *c = img ? mono_class_from_name(img, ns, cls) : NULL;
	Mono *m = c ? mono_class_get_method_from_name(c, name, argc) : NULL;
	Mono *exc = NULL, *ret;
	if (!m)
		return NULL;
	ret = mono_runtime_invoke(m, obj, args, &exc);
	return exc ? NULL : ret;
}

static void *unbox_ptr(Mono *boxed) { return boxed ? *(void **)mono_object_unbox(boxed) : NULL; }

/* Named events live in Mono's handle namespace: one name is one event in this process, a second
 * create of it returns that event with error 183 (ERROR_ALREADY_EXISTS). */
void *CreateEvent(void *attributes, int manual, int initial, const char *name)
{
	uint8_t m = manual != 0, i = initial != 0;
	int32_t err = 0;
	void *args[] = { &m, &i, name ? mono_string_new(mono_domain_get(), name) : NULL, &err };
	void *h = unbox_ptr(call(NULL, "System.Threading", "NativeEventCalls", "CreateEvent_internal", 4, NULL, args));
	errno = h ? err : (err ? err : 6);
	return h;
}

void *OpenEvent(uint32_t access, int inherit, const char *name)
{
	int32_t rights = (int32_t)access, err = 0;
	void *args[] = { name ? mono_string_new(mono_domain_get(), name) : NULL, &rights, &err };
	void *h = name ? unbox_ptr(call(NULL, "System.Threading", "NativeEventCalls", "OpenEvent_internal", 3, NULL, args)) : NULL;
	errno = h ? 0 : (err ? err : 2);
	return h;
}

/* Posts WM_QUIT to this thread's message loop, so its Application.Run returns. */
void PostQuitMessage(int code)
{
	void *args[] = { &code };
	call("System.Windows.Forms", "System.Windows.Forms", "XplatUI", "PostQuitMessage", 1, NULL, args);
}

intptr_t SendMessage(void *hwnd, int msg, intptr_t wparam, intptr_t lparam)
{
	void *args[] = { &hwnd, &msg, &wparam, &lparam };
	return (intptr_t)unbox_ptr(call("System.Windows.Forms", "System.Windows.Forms", "XplatUI", "SendMessage", 4, NULL, args));
}

/* A DC is the HDC of a System.Drawing Graphics on the window (what Graphics.FromHdc takes under Mono),
 * kept alive until ReleaseDC. NULL when the window has none. */
typedef struct dc { void *hdc; uint32_t gc; struct dc *next; } dc;
static dc *dcs;
static pthread_mutex_t dcs_lock = PTHREAD_MUTEX_INITIALIZER;

void *GetWindowDC(void *hwnd)
{
	void *args[] = { &hwnd };
	Mono *g = call("System.Drawing", "System.Drawing", "Graphics", "FromHwnd", 1, NULL, args);
	void *hdc = g ? unbox_ptr(call("System.Drawing", "System.Drawing", "Graphics", "GetHdc", 0, g, NULL)) : NULL;
	dc *d;
	if (!hdc || !(d = malloc(sizeof *d)))
		return NULL;
	d->hdc = hdc;
	d->gc = mono_gchandle_new(g, 0);
	pthread_mutex_lock(&dcs_lock);
	d->next = dcs;
	dcs = d;
	pthread_mutex_unlock(&dcs_lock);
	return hdc;
}

int ReleaseDC(void *hwnd, void *hdc)
{
	dc **p, *d = NULL;
	pthread_mutex_lock(&dcs_lock);
	for (p = &dcs; *p; p = &(*p)->next)
		if ((*p)->hdc == hdc) {
			d = *p;
			*p = d->next;
			break;
		}
	pthread_mutex_unlock(&dcs_lock);
	if (!d)
		return 0;
	Mono *g = mono_gchandle_get_target(d->gc);
	void *args[] = { &hdc };
	call("System.Drawing", "System.Drawing", "Graphics", "ReleaseHdc", 1, g, args);
	call("System.Drawing", "System.Drawing", "Graphics", "Dispose", 0, g, NULL);
	mono_gchandle_free(d->gc);
	free(d);
	return 1;
}

/* Reads the text and drop-down button areas Mono's ComboBox laid out. */
int GetComboBoxInfo(void *hwnd, COMBOBOXINFO *info)
{
	int32_t r[4];
	void *args[] = { &hwnd };
	Mono *combo = call("System.Windows.Forms", "System.Windows.Forms", "Control", "FromHandle", 1, NULL, args);
	Mono *cls = combo ? mono_object_get_class(combo) : NULL;
	Mono *text = cls ? mono_class_get_field_from_name(cls, "text_area") : NULL;
	Mono *button = cls ? mono_class_get_field_from_name(cls, "button_area") : NULL;
	if (!info || info->cbSize != sizeof *info || !text || !button)
		return 0;
	mono_field_get_value(combo, text, r);
	info->rcItem = (RECT){ r[0], r[1], r[0] + r[2], r[1] + r[3] };
	mono_field_get_value(combo, button, r);
	info->rcButton = (RECT){ r[0], r[1], r[0] + r[2], r[1] + r[3] };
	info->stateButton = 0;
	info->hwndCombo = hwnd;
	info->hwndItem = info->hwndList = NULL;
	return 1;
}

/* The X11 desktop has no taskbar flashing here; 0 tells the window was not shown active. */
int FlashWindowEx(void *info) { return 0; }

/* There is no wave output device here: a sound can't be played, only a stop request (no sound) succeeds. */
int PlaySound(const void *sound, void *module, uint32_t flags) { return sound == NULL; }
