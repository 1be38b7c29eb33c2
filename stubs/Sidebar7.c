/* Stand-in for the native sidebar window (Sidebar7.64.120.dll): prints what it would show. */
#include <stdio.h>
#include <string.h>

typedef void (*LocalizedProc)(const char *Name, unsigned short *Local);

static void PrintUnicode(const unsigned short *Text)
{
  for (; *Text; Text++)
  {
    if (*Text < 0x80)
      putchar(*Text);
    else if (*Text < 0x800)
      printf("%c%c", 0xC0 | *Text >> 6, 0x80 | (*Text & 0x3F));
    else
      printf("%c%c%c", 0xE0 | *Text >> 12, 0x80 | (*Text >> 6 & 0x3F), 0x80 | (*Text & 0x3F));
  }
}

void CheckVersionNative64(int Version)
{
  if (Version != 120)
  {
    printf("Version %d (.NET) ungleich 120 (native)\n", Version);
    fflush(stdout);
  }
}

int CreateNative64(LocalizedProc Proc, const unsigned short *GadgetPath, int SidebarWidth, int TopSpace)
{
  const char *Names[] = { "Gadgets", "Close" };
  unsigned short Local[1024];

  printf("Sidebar: width %d, top space %d, gadget path ", SidebarWidth, TopSpace);
  PrintUnicode(GadgetPath);
  putchar('\n');
  for (int i = 0; i < 2; i++)
  {
    memset(Local, 0, sizeof Local);
    Proc(Names[i], Local);
    printf("%s = ", Names[i]);
    PrintUnicode(Local);
    putchar('\n');
  }
  fflush(stdout);
  return 1;
}

void ReleaseNative64(void)
{
  printf("Sidebar released\n");
  fflush(stdout);
}
