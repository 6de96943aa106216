namespace QUADATIA.ImageProcess
{
    /// <summary>
    /// .zmp 文件格式：ImageProcess 写，ZMPRead 读；006 FrmV2G、PreviewForm.Types（GridImageData）与 007 ImageFixForm 共用。
    /// 数值均为小端（BinaryWriter），偏移以字节计：
    /// <code>
    ///   0       bool    已校正标志（SetFixInfo 写）
    ///   1-7     0
    ///   8-15    double  Ymin：像素 (0,0) 的左边        ┐ 范围（SetFixInfo 写）：006/007 为弧度，
    ///   16-23   double  Xmax：像素 (0,0) 的上边        │ 放弃校正时为像素 (0, 0, 宽, 高)；
    ///   24-31   double  Ymax：像素 (宽,高) 的右边      │ 转换后未校正时也是 (0, 0, 宽, 高)
    ///   32-39   double  Xmin：像素 (宽,高) 的下边      ┘
    ///   40-43   Int32   宽（像素）
    ///   44-47   Int32   高（像素）
    ///   48-55   Int64   像素数据的位置（现为 128）
    ///   56-85   0
    ///   86-93   Int64   投影段位置       ┐ 调用方自己读写（FrmV2G、ImageFixForm、GridImageData）；
    ///   94-97   UInt32  投影段长度       │ 转换时全写 0（0 = 还没有该段），
    ///   98-105  Int64   控制点段位置     │ ZMPRead 和 SetFixInfo 不读也不写
    ///   106     bool    放弃校正         │
    ///   107     byte    采集方式         ┘
    ///   108-127 0
    ///   128-    像素：自上而下逐行，每行 宽×4 字节，每像素 B,G,R,A（即 Format32bppArgb 的内存次序）
    /// </code>
    /// 像素之后是调用方追加的段（投影段、控制点段），所以像素只按文件头找，不按文件长度。
    /// </summary>
    internal static class ZmpFormat
    {
        public const long FixedFlagAddress = 0;
        public const long ExtentAddress = 8;
        public const long SizeAddress = 40;
        public const long PixelAddressAddress = 48;
        public const int HeaderLength = 128;
        public const int BytesPerPixel = 4;
    }
}
