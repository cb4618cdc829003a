/*
 * Stand-in for the Windows library uxtheme.dll, which ThemeManager calls: X11 has no visual
 * styles, so no theme is active and its name is empty. Built by stubs/HostStandIn/HostStandIn.csproj
 * into libuxtheme.so beside the binaries that use it.
 */
#include <stdint.h>

/* BOOL IsAppThemed(void) */
int IsAppThemed(void)
{
    return 0;
}

/* HRESULT GetCurrentThemeName(LPWSTR, int, LPWSTR, int, LPWSTR, int): empty names, S_OK. */
int GetCurrentThemeName(uint16_t *themeName, int nameSize, uint16_t *colorName, int colorSize,
                        uint16_t *sizeName, int sizeSize)
{
    if (themeName != 0 && nameSize > 0)
        themeName[0] = 0;
    if (colorName != 0 && colorSize > 0)
        colorName[0] = 0;
    if (sizeName != 0 && sizeSize > 0)
        sizeName[0] = 0;
    return 0;
}
