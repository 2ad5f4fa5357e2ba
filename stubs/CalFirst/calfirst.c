/*
 * Stand-in for the native first-arrival library (IXREMEXCalFirstDLL.dll) that
 * src/CCallFirstAlgorithm.cs imports. The original is not available; this one is written
 * from the program's calls: same export name, cdecl, and the struct layout of
 * CCallFirstAlgorithm.IXREMEX_CAL_FIRST_RETPARAM.
 *
 * Samples are raw ADC values around the middle level (2048). The baseline and the noise
 * level are taken from the leading part of the record, before the signal; the first
 * sample clearly above the noise marks an arrival, which is traced back to where the
 * wave leaves the baseline. Up to IXREMEX_MAX_TINUM candidates are given in time order:
 * the first arrival, then later half-waves at least twice as strong as every one before
 * (in case the first was a weak precursor).
 */
#ifdef _WIN32
#define CALFIRST_API __declspec(dllexport)
#define CALFIRST_CALL __cdecl
#else
#define CALFIRST_API __attribute__((visibility("default")))
#define CALFIRST_CALL
#endif

#define IXREMEX_MAX_TINUM 3

typedef struct
{
    int TINum;                          /* number of candidates found */
    unsigned char TIOk[IXREMEX_MAX_TINUM]; /* 1 = clearly a wave (peak >= twice the threshold) */
    int TI[IXREMEX_MAX_TINUM];          /* first-arrival index (last quiet sample before the wave) */
    float TA[IXREMEX_MAX_TINUM];        /* amplitude of the first half-wave, ADC counts from the baseline */
    int TAI[IXREMEX_MAX_TINUM];         /* index of that amplitude */
    float TID[IXREMEX_MAX_TINUM];       /* first-arrival position interpolated between samples */
    float TI_Grade[IXREMEX_MAX_TINUM];  /* 0..1, 1 - threshold / |TA| */
    int ST;                             /* signal start (the first arrival, 0 if none) */
    float SE;                           /* signal energy: sum of squared deviations from ST on */
} IXREMEX_CAL_FIRST_RETPARAM;

CALFIRST_API int CALFIRST_CALL IXREMEXCalFirst(int *pData, int nDataLen, IXREMEX_CAL_FIRST_RETPARAM *retParam)
{
    int i, j, k, nNoise, start, peak;
    float base = 0, noisePeak = 0, noiseMean = 0, thr, lvl, best = 0, d, a, e;

    if (pData == 0 || retParam == 0 || nDataLen < 16)
        return 0;

    /* Noise window: the first eighth of the record. */
    nNoise = nDataLen / 8;
    if (nNoise < 8)
        nNoise = 8;
    for (i = 0; i < nNoise; i++)
        base += (float)pData[i];
    base /= (float)nNoise;
    for (i = 0; i < nNoise; i++)
    {
        d = (float)pData[i] - base;
        if (d < 0)
            d = -d;
        noiseMean += d;
        if (d > noisePeak)
            noisePeak = d;
    }
    noiseMean /= (float)nNoise;
    thr = 2.0f * noisePeak;             /* "clearly above" the noise */
    if (thr < 4.0f)
        thr = 4.0f;
    lvl = noiseMean;                    /* back-tracking stops at the noise floor */

    k = 0;
    i = nNoise;
    while (i < nDataLen && k < IXREMEX_MAX_TINUM)
    {
        d = (float)pData[i] - base;
        if (d <= thr && d >= -thr)
        {
            i++;
            continue;
        }

        /* Follow the half-wave forward to its extreme and to its end. */
        peak = i;
        for (j = i + 1; j < nDataLen && ((float)pData[j] - base) * d > 0; j++)
        {
            a = (float)pData[j] - base;
            if (a * a > ((float)pData[peak] - base) * ((float)pData[peak] - base))
                peak = j;
        }
        a = (float)pData[peak] - base;
        if (a < 0)
            a = -a;

        if (k == 0 || a >= 2.0f * best)
        {
            /* Trace back to the last sample at the noise floor before the wave. */
            start = i;
            while (start > 0 && ((float)pData[start - 1] - base) * d > 0 &&
                   ((float)pData[start - 1] - base) * ((d > 0) ? 1.0f : -1.0f) > lvl)
                start--;
            if (start > 0)
                start--;

            retParam->TI[k] = start;
            e = ((float)pData[start] - base) * ((d > 0) ? 1.0f : -1.0f);   /* level at start */
            a = ((float)pData[start + 1] - base) * ((d > 0) ? 1.0f : -1.0f); /* level after it */
            retParam->TID[k] = (a > e && lvl > e) ? (float)start + (lvl - e) / (a - e) : (float)start;
            if (retParam->TID[k] > (float)(start + 1))
                retParam->TID[k] = (float)(start + 1);
            retParam->TAI[k] = peak;
            retParam->TA[k] = (float)pData[peak] - base;
            a = retParam->TA[k] < 0 ? -retParam->TA[k] : retParam->TA[k];
            retParam->TI_Grade[k] = 1.0f - thr / a;
            retParam->TIOk[k] = (unsigned char)(a >= 2.0f * thr ? 1 : 0);
            k++;
        }
        if (a > best)
            best = a;
        i = j;
    }

    retParam->TINum = k;
    retParam->ST = k > 0 ? retParam->TI[0] : 0;
    e = 0;
    for (i = retParam->ST; i < nDataLen; i++)
    {
        d = (float)pData[i] - base;
        e += d * d;
    }
    retParam->SE = e;
    return k > 0 ? 1 : 0;
}
