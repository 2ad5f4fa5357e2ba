/*
 * Signal-processing and measurement helpers for sampled waveforms, all static. CalFrequence
 * centres raw 16-bit samples on App.VOLTAGE_LOGICAL_MIDDLE and low-pass filters them with
 * LowpassFilter. It then windows and transforms a 512-point frame through GetFFTDat and
 * CallDatFFT, and turns the strongest bin into a frequency in kHz; GetFrequence is the entry point
 * that wraps it. Getspectrum reuses CallDatFFT for a scaled amplitude spectrum of any length.
 * GetAnaParamData combines GetT, GetA and GetAdB into per-point time, amplitude, decibel and speed
 * values, and GetMaxCurIndex walks such results to the next turning point.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Printing;

namespace CALVOZO
{
    public class CAlgorithm
    {
        /// 初始值
        public static readonly double pi = 3.14159265;
        public static readonly double sqrt2 = 1.41421356;

        /// <summary>
        /// 计算频率
        /// </summary>
        /// <param name="sour"></param>
        /// <param name="len"></param>
        /// <param name="pT"></param>
        /// <param name="dest"></param>
        /// <param name="num"></param>
        /// <param name="l"></param>
        /// <returns></returns>
        public static float CalFrequence(Int16[] sour, int len, float pT, float[] dest, int num, int l)
        {
            // pT is the sampling interval in microseconds; a zero or negative interval, or an
            // empty waveform, yields 0 rather than a frequency.
            if (pT <= 0)
            {
                return 0;
            }

            if (len <= 0)
            {
                return 0;
            }

            int i, j, k;
            int n;                         //实际需要进行FFT的数据的长度

            int StartP;
            float delT;//低通滤波频率
            // tmpD holds the centred copy, which is filtered in place. demoDat is the 512-point
            // FFT frame; it takes min(512, len) samples and stays zero past the last sample when
            // the waveform is shorter.
            float[] tmpD = new float[len];
            float[] demoDat = new float[512];

            float fT1;
            float fHzWide;
            int TmpF;

            StartP = 0;

            for (i = 0; i < len; i++)
            {
                // Each sample is shifted so the ADC midpoint becomes zero, giving a signed signal.
                tmpD[i] = sour[i] * 1.0f - App.VOLTAGE_LOGICAL_MIDDLE;
            }

            // j and k are fixed at 1, so FFTZoom is 1, fT1 equals pT and the frame below takes
            // consecutive samples starting at index 0.
            j = 1;
            k = 1;
            int FFTZoom = k;
            if (FFTZoom > 32)
                FFTZoom = 32;

            fT1 = (float)(k * j * pT);//采样周期，单位为微秒
            if (fT1 <= 0)
            {
                return 0.0f;
            }

            // The cutoff is the sampling rate divided by 2.5, rounded by VBint; for pT = 1 µs it
            // is 1,000,000 / 1 / 2.5 = 400,000 Hz.
            delT = (float)VBint((float)(1000000 / fT1 / 2.5));

            // fHzWide is the frequency GetFFTDat assigns to bin 255. With FFTZoom and j at 1 it is
            // 500,000 / pT, i.e. 500,000 Hz for pT = 1 µs, which is half the sampling rate.
            fHzWide = (float)(256000000.0 / (FFTZoom * 512 * j * pT));

            n = len - 1;

            LowpassFilter(tmpD, tmpD, len, fT1, delT);

            // The running sum is truncated to int at every step. The resulting mean is subtracted
            // from each frame sample below, lowering bin 0 so a leftover DC offset weighs less in
            // the peak search.
            int max = 0;
            for (i = 0; i < n; i++)
            {
                max = (int)(max + tmpD[i]);
            }
            int avg = max / len;

            for (i = 0; i < 512; i++)
            {
                if (StartP + i * j > n)
                {
                    break;
                }
                demoDat[i] = tmpD[StartP + i * j] - avg;
            }


            // GetFFTDat reports the peak in Hz through TmpF and writes 256 normalized power values
            // into dest, so dest needs at least 256 elements. Dividing by 1000 gives kHz: peak bin
            // 51 at pT = 1 µs gives 51 × 500,000 / 255 = 100,000 Hz and a result of 100.
            GetFFTDat(demoDat, out TmpF, len, pT, fHzWide, FFTZoom, dest, num, l);
            return TmpF / 1000.0f;
        }

        /// <summary>
        /// 求固定频率
        /// </summary>
        /// <returns></returns>
        private static void GetFFTDat(float[] tmpDemoDat, out int TmpF, int len, float pT, float HzWide, int FFTZoom, float[] FFTDat, int num, int l)
        {
            int i;
            int j;
            float[] demoDat = new float[512];
            // -- 用于存放FFT前的样本数据
            float[] tmpD = new float[512];
            float[] tmpDFT = new float[256];
            // -- 用于存放计算IK值前的临时FFT运算之后的数据

            float[] x1 = new float[512];
            float TmpAMP;
            long m;
            int k;

            // m is the full-scale value of the output spectrum: 255 × 1.828 truncates to 466, so
            // the strongest bin becomes 466 and the others scale in proportion.
            m = (long)(255.0 * 1.828);

            for (i = 0; i < 512; i++)
            {
                demoDat[i] = 0;
                tmpD[i] = 0;
            }
            for (i = 0; i < 256; i++)
            {
                tmpDFT[i] = 0;
            }

            j = FFTZoom;

            // k is the last frame index filled. With FFTZoom 1 it is 511, so all 512 points are
            // used; a larger zoom reads every FFTZoom-th point and leaves the rest zero.
            k = 512 / j - 1;

            for (i = 0; i < 512; i++)
            {
                // x1 is a Hann window over 512 points. It is 0 at i = 0 and i = 511, where cos(±π)
                // = −1, and near 1 at the centre, which reduces leakage from the frame edges.
                x1[i] = (float)(1 + Math.Cos(3.1415926 * (i - 255.5) / 255.5)) / 2;
            }

            // -- 加窗后取得需要进行FFT运算的数据
            for (i = 0; i <= k; i++)
            {
                demoDat[i] = tmpDemoDat[i * j] * x1[i * j];
            }

            // -- 对样本数据进行FFT运算
            CallDatFFT(demoDat, tmpD, 9, 1);
            // After the 2^9 = 512-point transform, demoDat holds the real parts and tmpD the
            // imaginary parts. Only the first 256 bins are scanned for the largest power |X|², and
            // ties keep the lowest bin because the comparison is strict.
            TmpAMP = 0;
            TmpF = 0;
            for (i = 0; i < 256; i++)
            {
                tmpDFT[i] = demoDat[i] * demoDat[i] + tmpD[i] * tmpD[i];
                if (TmpAMP < Math.Abs(tmpDFT[i]))
                {
                    TmpAMP = Math.Abs(tmpDFT[i]);
                    TmpF = i;
                }
            }
            num = TmpF;
            // The bin index is converted to Hz as bin × HzWide / 255, then truncated to int.
            TmpF = (int)(TmpF * HzWide / 255);
            int dataF = TmpF;
            // A silent frame has zero power everywhere; using 1 as the divisor leaves the spectrum
            // all zero instead of dividing by zero.
            if (TmpAMP == 0)
                TmpAMP = 1;

            for (i = 0; i < 256; i++)
            {
                FFTDat[i] = m * tmpDFT[i] / TmpAMP;
            }
            // When l is not -1, the reported frequency comes from bin l instead of the peak, while
            // the spectrum is still normalized to the peak.
            if (l != -1)
            {
                TmpF = (int)(l * HzWide / 255);
                return;
            }
            TmpF = dataF;
        }

        /// <summary>
        /// In-place radix-2 FFT of 2^m complex points held as xr (real) and XI (imaginary); both
        /// arrays need at least 2^m elements. s sets the sign of the twiddle angle, and s = 1 gives
        /// exp(−2πi·nk/N). Butterflies run first with the pair distance shrinking from N/2 to 1,
        /// which leaves the output in bit-reversed order; the final loop swaps it back into natural
        /// order.
        /// </summary>
        private static void CallDatFFT(float[] xr, float[] XI, int m, int s)
        {
            int i;
            int j;
            int k;
            int n;
            int LE1;
            int LE2;
            int IP;
            double U1;
            double W;
            double T1;
            double T2;
            double Yxr;
            double Yx;
            double TCosx;
            double TSinx;
            double TCoxr;
            double TSixr;
            double PPxr;
            double DA = 3.14159265;

            n = (int)Math.Pow(2, m);
            //FFT三层循环
            for (j = 0; j < m; j++)
            {
                // LE1 is the span of each butterfly group in this stage and LE2 the distance
                // between paired points; for m = 9 the stages use LE2 = 256, 128, ..., 1.
                LE1 = (int)Math.Pow(2, (m - j));
                LE2 = LE1 / 2;

                Yxr = 1;
                Yx = 0;
                // The twiddle factor starts at 1 + 0i and is rotated by π/LE2 after each k by
                // multiplying with (W, U1), so Cos and Sin are evaluated once per stage rather
                // than per butterfly.
                W = Math.Cos(DA / LE2);
                if (LE2 == 0)
                    return;
                U1 = s * -Math.Sin(DA / LE2);

                for (k = 0; k < LE2; k++)
                {
                    i = k;
                    while (i < n)
                    {
                        IP = i + LE2;
                        TCoxr = xr[i] + xr[IP];
                        TCosx = XI[i] + XI[IP];
                        TSixr = xr[i] - xr[IP];
                        TSinx = XI[i] - XI[IP];
                        xr[IP] = (float)(TSixr * Yxr - TSinx * Yx);
                        XI[IP] = (float)(TSixr * Yx + TSinx * Yxr);
                        xr[i] = (float)TCoxr;
                        XI[i] = (float)TCosx;
                        i = i + LE1;
                    }
                    TCoxr = Yxr * W - Yx * U1;
                    TCosx = Yxr * U1 + Yx * W;
                    Yxr = TCoxr;
                    Yx = TCosx;
                }
            }
            //下标变换程序
            PPxr = n / 2;

            // Bit-reversal permutation with 1-based counters. k tracks the bit-reversed partner of
            // i, and each pair is swapped once when i < k (i == k swaps an element with itself).
            // The inner loop increments k in reversed bit order. For n = 8, element 1 (binary 001)
            // trades places with element 4 (100).
            int ii = n - 1;
            k = 1;
            for (i = 1; i <= ii; i++)
            {
                if (i <= k)
                {
                    T1 = xr[k - 1];
                    T2 = XI[k - 1];
                    xr[k - 1] = xr[i - 1];
                    XI[k - 1] = XI[i - 1];
                    xr[i - 1] = (float)T1;
                    XI[i - 1] = (float)T2;
                }
                LE1 = (int)PPxr;
                while (LE1 < k)
                {
                    k = k - LE1;
                    LE1 = LE1 / 2;
                }
                k = k + LE1;
            }
        }

        /// <summary>
        /// 过滤器操作————用于计算频率---LowpassFilter
        /// </summary>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        /// <param name="len"></param>
        /// <param name="cycle"></param>
        /// <param name="freq"></param>
        public static void LowpassFilter(float[] d1, float[] d2, int len, float cycle, float freq)
        {
            // tmpD starts as a copy of the input, and the loop replaces each tmpD[i] with the
            // unrounded output. Once i ≥ 4, tmpD[i−1] and tmpD[i−2] are earlier outputs, while the
            // first two stay raw samples as start states. d, e and c carry the last three inputs
            // read from d2 before d2[i] is overwritten, which lets d1 and d2 be the same array.
            float[] tmpD = new float[len];
            int i;
            for (i = 0; i < len; i++)
            {
                tmpD[i] = d1[i];
            }
            if (d1 != d2)
            {
                for (int j = 0; j < len; j++)
                {
                    d2[j] = d1[j];
                }
            }
            // With cycle 0 the output is just the input copy. Otherwise len must be at least 2,
            // because tmpD[1] is read.
            if (cycle == 0)
                return;

            float a1, a2, b3, x1;
            float ct;
            double fs;
            float d, e, c;

            // Second-order Butterworth low-pass built by the bilinear transform. ct is the
            // sampling rate in Hz (cycle is the sampling interval in µs, as every caller passes it)
            // and fs = π × cutoff in Hz.
            ct = 1000000.0f / cycle;
            fs = pi * freq;

            x1 = (float)(ct * ct + fs * fs + sqrt2 * fs * ct) * 1.0f;

            // a1 and a2 are the feedback coefficients and b3 the numerator gain, all normalized by
            // x1. At zero frequency the gain is 4·b3 / (1 − a1 + a2) = 1, since both sides reduce
            // to 4·fs²/x1.
            a1 = (float)(2.0f * ct * ct - 2.0 * fs * fs) / x1 * 1.0f;
            a2 = (float)(ct * ct + fs * fs - sqrt2 * fs * ct) / x1 * 1.0f;

            b3 = (float)(fs * fs / x1 * 1.0);

            d = tmpD[0];
            e = tmpD[1];

            d2[0] = tmpD[0];
            d2[1] = tmpD[1];


            // y[i] = a1·y[i−1] − a2·y[i−2] + b3·(x[i−2] + 2x[i−1] + x[i]). The stored output is
            // rounded to a whole number by VBint, while tmpD keeps the unrounded value for the
            // recursion.
            for (i = 2; i < len; i++)
            {
                c = d2[i];
                tmpD[i] = -a2 * tmpD[i - 2] + a1 * tmpD[i - 1] + b3 * (d + 2.0f * e + c);
                d = e;
                e = c;
                d2[i] = VBint(tmpD[i]);
            }
        }

        /// <summary>
        /// 过滤器操作————HighpassFilter, 与 LowpassFilter 相同的二阶巴特沃斯双线性变换 (cycle 为采样间隔 µs, freq 为截止频率 Hz)
        /// </summary>
        public static void HighpassFilter(float[] d1, float[] d2, int len, float cycle, float freq)
        {
            // The input is copied first so d1 and d2 may be the same array.
            float[] src = new float[len];
            // tmpD starts at zero, so the recursion begins from rest. The numerator x[i] − 2x[i−1]
            // + x[i−2] is zero for a constant input. With cycle 0 or len < 2, the output is the
            // unchanged input.
            float[] tmpD = new float[len];
            for (int i = 0; i < len; i++)
            {
                src[i] = d1[i];
                d2[i] = d1[i];
            }
            if (cycle == 0 || len < 2)
                return;

            float ct = 1000000.0f / cycle;
            double fs = pi * freq;
            float x1 = (float)(ct * ct + fs * fs + sqrt2 * fs * ct);
            float a1 = (float)(2.0f * ct * ct - 2.0 * fs * fs) / x1;
            float a2 = (float)(ct * ct + fs * fs - sqrt2 * fs * ct) / x1;
            float b3 = ct * ct / x1;

            // A constant level settles to zero, so the first two outputs start there.
            d2[0] = 0;
            d2[1] = 0;
            for (int i = 2; i < len; i++)
            {
                // The feedback is the same as LowpassFilter's, with gain ct²/x1. At half the
                // sampling rate both numerator and denominator come to 4·ct²/x1, so the gain there
                // is 1. Outputs are rounded by VBint.
                tmpD[i] = -a2 * tmpD[i - 2] + a1 * tmpD[i - 1] + b3 * (src[i] - 2.0f * src[i - 1] + src[i - 2]);
                d2[i] = VBint(tmpD[i]);
            }
        }

        /// <summary>
        /// 最小二乘法直线拟合 data[start..end] (横坐标为下标), 返回斜率
        /// </summary>
        public static float MinSqrMethod_Sng(float[] data, int start, int end, float a1, float a2)
        {
            // The x value of each point is its array index, not its offset from start. For data 1,
            // 3, 5 at indices 0..2: n = 3, sumX = 3, sumY = 9, sumXY = 13 and sumXX = 5, so slope
            // = (39 − 27) / (15 − 9) = 2. A single point makes numerator and denominator both 0,
            // and COMPARE_ZERO turns that into a slope of 0.
            int n = end - start + 1;
            double sumX = 0, sumY = 0, sumXY = 0, sumXX = 0;
            for (int i = start; i <= end; i++)
            {
                sumX += i;
                sumY += data[i];
                sumXY += i * (double)data[i];
                sumXX += (double)i * i;
            }
            a1 = (float)((n * sumXY - sumX * sumY) / COMPARE_ZERO((float)(n * sumXX - sumX * sumX)));
            a2 = (float)((sumY - a1 * sumX) / COMPARE_ZERO(n));
            return a1;
        }

        /// <summary>
        /// 作除数时防止为零: 绝对值过小时返回同号的最小值
        /// </summary>
        public static float COMPARE_ZERO(float x)
        {
            // Values within ±1e-6 are pushed out to ±1e-6, keeping their sign; exactly 0 becomes
            // +1e-6 because it is not below zero.
            const float MinDivisor = 1e-6f;
            if (Math.Abs(x) < MinDivisor)
            {
                return x < 0 ? -MinDivisor : MinDivisor;
            }
            return x;
        }

        /// <summary>
        /// 求前 length 个数据的最大绝对值
        /// </summary>
        public static float GetAbsMaxValue(float[] data, int length)
        {
            // The maximum starts at 0, so an empty range or a negative length returns 0. The scan
            // stops at whichever of length and data.Length is smaller.
            float max = 0;
            for (int i = 0; i < length && i < data.Length; i++)
            {
                if (Math.Abs(data[i]) > max)
                {
                    max = Math.Abs(data[i]);
                }
            }
            return max;
        }

        /// <summary>
        /// 幅度谱: 将 input 的前 n 个数据补零到 2 的幂次做 FFT, output[k] 为第 k 个频点 (k/(n·采样间隔)) 的幅值, 共 m 个;
        /// input 与 output 可为同一数组
        /// </summary>
        public static void Getspectrum(float[] input, int n, ref float[] output, int m)
        {
            // power is the smallest exponent with 2^power ≥ n, so n = 300 pads to 512 and n = 512
            // uses 512 exactly; the rest of xr and all of xi stay zero.
            int power = 0;
            while ((1 << power) < n)
            {
                power++;
            }
            int size = 1 << power;
            float[] xr = new float[size];
            float[] xi = new float[size];
            for (int i = 0; i < n; i++)
            {
                xr[i] = input[i];
            }
            CallDatFFT(xr, xi, power, 1);
            // output is replaced only when it is null or shorter than m, which is why it is passed
            // by ref; an existing longer array keeps its values beyond m.
            if (output == null || output.Length < m)
            {
                output = new float[m];
            }
            for (int k = 0; k < m; k++)
            {
                // Output point k maps to padded bin k·size/n, truncated; for n = 300 and k = 10
                // that is bin 17. The modulo wraps indices past size. The 2/n factor makes a sine
                // of amplitude A read about A at its own frequency.
                int bin = (int)((long)k * size / n) % size;
                output[k] = (float)(Math.Sqrt(xr[bin] * xr[bin] + xi[bin] * xi[bin]) * 2 / n);
            }
        }

        /// <summary>
        ///  按一定规则进行定舍
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public static int VBint(float f)
        {
            // Rounds half away from zero: 2.5 → 3, −2.5 → −3, 1.4 → 1.
            if (f > 0)
            {
                return (int)(f + 0.5);
            }
            else if (f < 0)
            {
                return (int)(f - 0.5);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 根据采样值 Ydata 求对应采样点的 时间、幅值、分贝值 以及对应时间的 声速、声幅、增益,返回打包的数据结果
        /// </summary>
        public static AnaParamData GetAnaParamData(int index, int iYData, float fSamplingInterval, float fDelay, int i32Gain, int iTestPointinterVal, int i32SamplingLength)
        {
            AnaParamData newAnaParamData = new AnaParamData();

            // An index outside 0..i32SamplingLength−1 returns a fresh AnaParamData with none of
            // these fields set.
            if (index >= 0 && index < i32SamplingLength)
            {
                newAnaParamData.Pointindex = index;
                float fX = GetT(index, fSamplingInterval, fDelay);                              //计算时间值
                float fAmplitude = GetA(iYData, i32Gain);                                   //计算幅值
                float fAmplitudeDB = GetAdB(fAmplitude);                                     //计算分贝值
                // Speed is distance over time in float arithmetic, so a time of 0 gives infinity
                // or NaN rather than an exception.
                float fVoiceSpeed = iTestPointinterVal / fX;              //计算声速

                newAnaParamData.FVoiceTime = fX;
                newAnaParamData.Famplitude = fAmplitude;
                newAnaParamData.FVoiceAmplitude = fAmplitudeDB;
                newAnaParamData.FVoiceSpeed = fVoiceSpeed;
            }

            return newAnaParamData;
        }

        /// <summary>
        /// 求时间，参数是采样的点的个数
        /// </summary>
        /// <param name="T_Index"></param>
        /// <returns></returns>
        public static float GetT(int T_index, float fSamplingInterval, float fDelay)
        {
            // Time is the delay plus index × interval; for example, index 100, interval 0.5 and
            // delay 10 give 60, in the units of the inputs.
            return T_index * fSamplingInterval + fDelay;
        }

        /// <summary>
        /// 获取幅值，增益值传值默认为 0
        /// </summary>
        /// <param name="Voltage"></param>
        /// <returns></returns>
        public static float GetA(int Voltage, int i32Gain)
        {
            float f_result = 0;

            // A gain of 0 is treated as no gain instead of a divisor. Otherwise the centred sample
            // is divided by the gain before the 4000 / VOLTAGE_RANGE and A_ADJUST scaling.
            if (i32Gain == 0)
            {
                f_result = ((float)Voltage - (float)App.VOLTAGE_LOGICAL_MIDDLE) * 4000f / App.VOLTAGE_RANGE;
            }
            else
            {
                f_result = ((float)Voltage - (float)App.VOLTAGE_LOGICAL_MIDDLE) * 4000f / i32Gain / App.VOLTAGE_RANGE;
            }
            f_result = f_result / App.A_ADJUST;
            return f_result;
        }

        /// <summary>
        /// 取得声幅，单位是DB
        /// </summary>
        /// <param name="Voltage"></param>
        /// <returns></returns>
        public static float GetAdB(float Voltage)    //Voltage需要归一化，参考声幅0DB
        {
            // Computes 20·log10(|V / A0_CONST|); for example, 10 × A0_CONST gives 20 dB. A zero
            // amplitude gives −∞ and a NaN ratio gives NaN, and both are reported as 0.
            float result = (float)(20 * System.Math.Log(System.Math.Abs(Voltage / App.A0_CONST)) / System.Math.Log(10));
            if (float.IsNaN(result) || float.IsInfinity(result))
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// 计算频率
        /// </summary>
        /// <param name="index"></param>
        /// <param name="ShortAYData"></param>
        /// <param name="_I32SamplingLength"></param>
        /// <param name="_FSampleInterval"></param>
        /// <returns></returns>
        public static float GetFrequence(int index, Int16[] ShortAYData, int _I32SamplingLength, float _FSampleInterval)
        {
            float freqV = 0;//参数分析得到的频率
            // index is 1-based. The whole waveform is analysed whatever the index; the value read
            // from it is not used further. The spectrum array takes the 256 values GetFFTDat
            // writes, however short the waveform.
            if (index >= 1 && index <= ShortAYData.Length)
            {
                int num = 0, l = -1;
                float[] g_YDataArray = new float[Math.Max(_I32SamplingLength, 256)];
                Int16 value = ShortAYData[index - 1];

                // CalFrequence reads the first _I32SamplingLength samples, so that length must not
                // exceed ShortAYData.Length. With l = −1 the peak bin decides the frequency, which
                // is returned in kHz.
                freqV = CAlgorithm.CalFrequence(ShortAYData, _I32SamplingLength, _FSampleInterval, g_YDataArray, num, l);
                g_YDataArray = null;
            }

            return freqV;
        }

        /// <summary>
        /// 获取当前数组的最大值
        /// </summary>
        /// <param name="arrayAnaParamData">参数数组</param>
        /// <param name="curIndex">当前指针</param>
        /// <returns>返回最大值的索引</returns>
        public static int GetMaxCurIndex(AnaParamData[] arrayAnaParamData, int curIndex)
        {
            // Returns the first turning point at or after curIndex. The direction is fixed by the
            // first unequal neighbour pair, equal pairs are skipped, and the index where the
            // direction reverses is returned, so a falling start yields a trough rather than a
            // peak. Amplitudes 1, 3, 5, 4 from index 0 give 2, and 5, 3, 4 give 1. No reversal, or
            // a curIndex at or past the last element, gives the last index.
            bool? bIsRising = null;
            if (curIndex >= arrayAnaParamData.Length - 1)
            {
                return arrayAnaParamData.Length - 1;
            }

            for (int i = curIndex; i < arrayAnaParamData.Length - 1; i++)
            {
                if (bIsRising == null)
                {
                    if (arrayAnaParamData[i].Famplitude > arrayAnaParamData[i + 1].Famplitude)
                        bIsRising = false;//递减
                    else if (arrayAnaParamData[i].Famplitude < arrayAnaParamData[i + 1].Famplitude)
                        bIsRising = true;//递增
                }
                else
                {
                    if (bIsRising == true)
                    {
                        if (arrayAnaParamData[i].Famplitude > arrayAnaParamData[i + 1].Famplitude)
                            return i;
                    }
                    else if (bIsRising == false)
                    {
                        if (arrayAnaParamData[i].Famplitude < arrayAnaParamData[i + 1].Famplitude)
                            return i;
                    }
                }

            }

            return arrayAnaParamData.Length - 1;
        }

    }

}
