/*
 * Stand-in for Windows CE's coredll.dll: only keybd_event, which Eggs calls to keep the
 * device's screen lit. There is no such device here, so it does nothing.
 */
void keybd_event(unsigned char bVk, unsigned char bScan, unsigned int dwFlags, unsigned long dwExtraInfo)
{
}
