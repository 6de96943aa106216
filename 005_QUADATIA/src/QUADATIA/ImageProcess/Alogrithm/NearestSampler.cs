using System;

namespace QUADATIA.ImageProcess.Alogrithm
{
    /// <summary>
    /// 最近邻取样：输出的第 i 个像素取源像素 floor(start + (i + 0.5) × step)
    /// </summary>
    internal static class NearestSampler
    {
        /// <summary>
        /// count 个输出像素对应的源下标；落在 [0, limit) 之外的为 -1
        /// </summary>
        public static int[] Indices(int count, double start, double step, int limit)
        {
            int[] indices = new int[count];
            for (int i = 0; i < count; i++)
            {
                double s = Math.Floor(start + (i + 0.5) * step);
                indices[i] = s >= 0 && s < limit ? (int)s : -1;
            }
            return indices;
        }
    }
}
