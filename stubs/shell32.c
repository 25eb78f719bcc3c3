/* Stand-in for the Windows shell's shell32.dll (SHChangeNotify only), which these machines lack.
   Built as libshell32.so, which Mono loads for "shell32.dll"; the notification goes nowhere. */
void SHChangeNotify(int eventId, unsigned int flags, const void *item1, const void *item2)
{
    (void)eventId; (void)flags; (void)item1; (void)item2;
}
