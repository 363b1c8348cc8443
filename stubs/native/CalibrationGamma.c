/*
 * Stand-in for the driver-chip vendor's native call CalibrationGamma (part 010's DllImport
 * "CalibrationGamma.dll"), built by the program's csproj with gcc as libCalibrationGamma.so.
 * It fills the 256-entry linear (gamma 1.0) table of the ICN2053/ICN2050 IP core for a refresh
 * rate: the gray clocks one refresh holds at the core's gray clock, at most 16 bits.
 */

/* The IP core's gray clock in Hz. */
#define GCLK_HZ 25000000

/* Returns 0, or -1 for a rate of 0 or less or one leaving fewer than 256 gray levels. */
int CalibrationGamma(int *output, int refreshRate)
{
    int levels;
    int i;

    if (refreshRate <= 0)
    {
        return -1;
    }
    levels = GCLK_HZ / refreshRate;
    if (levels < 256)
    {
        return -1;
    }
    if (levels > 65536)
    {
        levels = 65536;
    }
    for (i = 0; i < 256; i++)
    {
        output[i] = (int)(((long long)i * (levels - 1) + 127) / 255);
    }
    return 0;
}
