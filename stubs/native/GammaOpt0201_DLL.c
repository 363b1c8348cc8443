/*
 * Stand-in for the native gamma library GammaOpt0201_DLL.dll (part 008's DllImport), built by the
 * program's csproj with gcc as libGammaOpt0201_DLL.so. It computes the table from the DataConfig
 * fields: a power curve of the input code, lifted in the low grays by the low-gray slope, scaled
 * to the peak (gamma_max in panel steps, times lumratio) and expressed in data-path bits.
 */
#include <math.h>

/* Same fields, order and natural alignment as part 008's DataConfig. */
typedef struct
{
    double gamma;
    int input_source_bit;
    int data_path_bit_depth;
    int panel_bit_depth;
    double lumratio;
    double lowgray_set;
    int gamma_max;
    int low_effect;
    int precision_gray;
    int new_data_path_process;
} DataConfig;

/* Version 2.01, as the library's name tells. */
int GetModelDLLVersion(void)
{
    return 201;
}

/*
 * Fills 1 << input_source_bit entries. Returns 0 on success, non-zero for a config it cannot
 * serve: 1 input depth other than 8, 10 or 12 bits; 2 data-path or panel depth outside 8..24;
 * 3 gamma or lumratio not above zero; -1 a null pointer.
 */
int GammaTable(int *data_output, DataConfig *cfg)
{
    int bits, count, data, panel, fine, i;
    long long panelMax, peak, full, value, step;
    double x, curve;

    if (data_output == 0 || cfg == 0)
    {
        return -1;
    }
    bits = cfg->input_source_bit;
    data = cfg->data_path_bit_depth;
    panel = cfg->panel_bit_depth;
    if (bits != 8 && bits != 10 && bits != 12)
    {
        return 1;
    }
    if (data < 8 || data > 24 || panel < 8 || panel > 24)
    {
        return 2;
    }
    if (cfg->gamma <= 0 || cfg->lumratio <= 0)
    {
        return 3;
    }

    /* The peak is gamma_max panel steps (the whole panel range when unset or larger). */
    panelMax = (1LL << panel) - 1;
    peak = (cfg->gamma_max > 0 && cfg->gamma_max < panelMax) ? cfg->gamma_max : panelMax;
    /* One panel step in data-path units; below one when the data path is narrower. */
    step = data >= panel ? (1LL << (data - panel)) : 1;
    peak = data >= panel ? peak << (data - panel) : peak >> (panel - data);
    full = (1LL << data) - 1;
    /* Fine gray (or the new data path) keeps sub-step precision; else whole panel steps. */
    fine = cfg->precision_gray != 0 || cfg->new_data_path_process != 0;

    count = 1 << bits;
    for (i = 0; i < count; i++)
    {
        x = (double)i / (count - 1);
        curve = pow(x, cfg->gamma);
        /* The low-gray slope lifts the dark end to a straight line until the curve passes it. */
        if (cfg->lowgray_set * x > curve)
        {
            curve = cfg->lowgray_set * x;
        }
        value = (long long)(curve * peak * cfg->lumratio + 0.5);
        if (!fine)
        {
            value = value / step * step;
        }
        /* A low-active panel lights its first codes with at least one whole panel step. */
        if (cfg->low_effect != 0 && i > 0 && value < step)
        {
            value = step;
        }
        data_output[i] = (int)(value > full ? full : value);
    }
    return 0;
}
