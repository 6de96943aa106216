/*
 * Merges a point file with a high-accuracy text file. Both files are parsed into lists of per-line
 * records, each holding a parsed date and time and the byte offset where its line starts. Every
 * point is then matched by time to a text record, and the matched raw line is re-read by offset to
 * build the output. The text records and their date range are static, so LoadHighFile fills them
 * for all instances. A point file is loaded per instance with LoadLineFile, then Update sets each
 * point's match, and Save, through GetNextCoord, writes the combined .pnezd file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace TelteDex
{
    /// <summary>
    /// One data line of the point file: the point number from field 0, the date from field 1, the
    /// time from field 2 divided by 100, and the byte offset where the line starts.
    /// </summary>
    class LineInfo
    {
        public int GPSDate = 0;
        public int GPSTime = 0;
        public int Address = 0;

        public int PointIndex = 0;
        /// <summary>
        /// Index into liTxtInfos of the matched text record; -1 means no match, and GetNextCoord
        /// then re-reads the point file's own line.
        /// </summary>
        public int TxtIndex = -1;
    }

    class LineFileManager //处理点名文件内容更新的类
    {
        /// <summary>
        /// The five header lines of the point file, each ending in CRLF; Save writes them back
        /// unchanged, and their byte count is the offset of the first data line.
        /// </summary>
        string fileHead = "";

        FileStream lineFS;
        BinaryReader lineBR;
        List<LineInfo> liLineInfos = new List<LineInfo>();
        public string LineFileName = "";

        FileStream txtFS;
        BinaryReader txtBR;
        /// <summary>
        /// Shared by every instance, as are minDate and maxDate, which hold the dates of the first
        /// and last text records and bound the range FindMatchTime accepts.
        /// </summary>
        public static List<TxtInfo> liTxtInfos = new List<TxtInfo>();
        static int minDate = 0;
        static int maxDate = 0;

        //txt文件----------------
        static string txtFilePath = "";
        public static bool LoadHighFile(string txtFile) //导入的高精度文件
        {
            txtFilePath = txtFile;
            FileStream fs = new FileStream(txtFile, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs, Encoding.Default, false);
            liTxtInfos.Clear();

            bool result = GetTxtFiles(sr, liTxtInfos, ref minDate, ref maxDate); //获取txt文件内容

            sr.Close();
            fs.Close();
            return result;
        }

        //PNEZ文件----------------
        string lineFilePath = "";
        public void LoadLineFile(string lineFile) //导入的点名文件
        {
            this.LineFileName = Path.GetFileNameWithoutExtension(lineFile);
            lineFilePath = lineFile;
            lineFS = new FileStream(lineFile, FileMode.Open, FileAccess.Read);
            lineBR = new BinaryReader(lineFS, Encoding.Default);

            liLineInfos.Clear();
            // This reader shares lineFS and is used for the header and for GetLineFiles; the
            // streams are closed afterwards and reopened by GetNextCoord.
            StreamReader lineSR = new StreamReader(lineFS, Encoding.Default, false);
            fileHead = "";
            for (int i = 0; i < 5; i++) //设置头文件格式
                fileHead += lineSR.ReadLine() + "\r\n";
            this.GetLineFiles(lineSR);

            lineBR.Close();
            lineFS.Close();
        }

        public void Update(int allowTime)
        {
            // LoadHighFile must have filled the static records first; allowTime is the number of
            // one-second steps back that FindMatchTime may try.
            for (int i = 0; i < liLineInfos.Count; i++)
                liLineInfos[i].TxtIndex = 
                    LineFileManager.FindMatchTime(liTxtInfos, liLineInfos[i].GPSDate, liLineInfos[i].GPSTime, allowTime, minDate, maxDate);
        }

        public static bool GetTxtFiles(StreamReader txtSR, List<TxtInfo> txtInfos, ref int minDate, ref int maxDate) //获取txt文件信息
        {
            try
            {
                int thisStartIndex = 0;

                // The first line is a header; its byte length plus 2 for CRLF is the offset of the
                // first record, and every later offset also assumes CRLF endings.
                thisStartIndex = Encoding.Default.GetByteCount(txtSR.ReadLine()) + 2;

                string thisLine = "";
                while (!txtSR.EndOfStream)
                {
                    TxtInfo txtInfo = new TxtInfo();
                    thisLine = (txtSR.ReadLine());
                    string[] tempStrArr = thisLine.Split(',');
                    // The first record's date field becomes minDate.
                    if (txtInfos.Count == 0)
                        minDate = int.Parse(tempStrArr[1]);

                    // Integer division drops the last two digits of the time field, e.g. 12345600
                    // becomes 123456.
                    txtInfo.GPSTime = int.Parse(tempStrArr[2]) / 100;

                    txtInfo.Address = thisStartIndex;
                    txtInfo.Accuracy = float.Parse(tempStrArr[9]);

                    txtInfos.Add(txtInfo);

                    thisStartIndex += Encoding.Default.GetByteCount(thisLine) + 2;
                }
                // thisLine is the last line read, so its date becomes maxDate; any parse or index
                // error here or in the loop makes the method return false.
                maxDate = int.Parse(thisLine.Split(',')[1]);

                return true;
            }
            catch
            {
                return false;
            }
        }

        private void GetLineFiles(StreamReader lineSR) //获取PNEZ文件信息
        {
            LineInfo lineInfo = new LineInfo();

            int thisStartIndex = 0;

            // The count includes the CRLF appended to each header line, so it equals the offset of
            // the first data line.
            thisStartIndex = Encoding.Default.GetByteCount(fileHead);

            while (!lineSR.EndOfStream)
            {
                string thisLine = (lineSR.ReadLine());
                string[] tempStrArr = thisLine.Split(',');

                lineInfo.PointIndex = int.Parse(tempStrArr[0]);
                lineInfo.GPSDate = int.Parse(tempStrArr[1]);
                lineInfo.GPSTime = int.Parse(tempStrArr[2]) / 100;

                lineInfo.Address = thisStartIndex;

                liLineInfos.Add(lineInfo);

                // A new object is created for each line, so every list entry is its own record.
                lineInfo = new LineInfo();

                thisStartIndex += Encoding.Default.GetByteCount(thisLine) + 2;
            }
        }

        /// <summary>
        /// 寻找与点名文件时间相同的高精度文件时间
        /// </summary>
        public static int FindMatchTime(List<TxtInfo> txtInfos, int date, int time, int allowTime, int _minDate, int _maxDate)
        {
            // Only the date is checked against the range; the time search below ignores dates and
            // relies on the records being sorted by GPSTime ascending.
            int thisMinDate = date;
            int thisMaxDate = date;

            if (thisMinDate < _minDate || thisMaxDate > _maxDate) //超出日期范围
                return -1;

            int matchIndex; int maxIndex; int minIndex; int tempCompareTime;

            for (; ; )
            {
                maxIndex = txtInfos.Count - 1;
                minIndex = 0;
                matchIndex = 0;

                // Binary search that compares both ends and the midpoint on each pass and returns
                // the first equal entry it meets.
                while (minIndex < maxIndex) //按时间排序查找
                {
                    if (time == txtInfos[minIndex].GPSTime)
                        return minIndex;
                    if (time == txtInfos[maxIndex].GPSTime)
                        return maxIndex;
                    matchIndex = (minIndex + maxIndex) / 2;

                    if (time == txtInfos[matchIndex].GPSTime) //由于有可能有两个相同的时间，首先查找
                        return matchIndex;

                    tempCompareTime = txtInfos[matchIndex].GPSTime;

                    if (time > tempCompareTime)
                        minIndex = matchIndex + 1;
                    else
                        maxIndex = matchIndex;
                }

                // Each retry lowers time by one second, so up to allowTime + 1 searches run before
                // -1 is returned.
                if (allowTime == 0)
                    break; //如匹配查错后时间如果减到0则不再执行匹配
                else
                {
                    // The expression yields the last two digits of time; when they are 00,
                    // subtracting 41 steps back across the minute, e.g. 123400 becomes 123359,
                    // while 123405 simply becomes 123404.
                    if ((int)(((double)time / 100 - time / 100) * 100 + 0.5) == 0)
                        time -= 41;
                    else
                        time -= 1; //从前一秒开始匹配

                    allowTime--;
                }
            }

            return -1;
        }

        /// <summary>
        /// Cursor into liLineInfos for GetNextCoord; it is reset to 0 once all points have been
        /// returned.
        /// </summary>
        int returnID = 0;

        public string GetNextCoord()
        {

            // LoadLineFile closes lineFS, so the first call reopens the point file and opens the
            // text file, both for seeking to stored offsets.
            if (!lineFS.CanRead)
            {
                lineFS = new FileStream(this.lineFilePath, FileMode.Open, FileAccess.Read);
                lineBR = new BinaryReader(lineFS, Encoding.Default);

                txtFS = new FileStream(txtFilePath, FileMode.Open, FileAccess.Read);
                txtBR = new BinaryReader(txtFS, Encoding.Default);
            }

            if (returnID < liLineInfos.Count)
            {
                LineInfo nowInfo = liLineInfos[returnID];
                byte[] lineArr = new byte[1];

                if (nowInfo.TxtIndex >= 0)
                {
                    TxtInfo nowTxtInfo = liTxtInfos[nowInfo.TxtIndex];

                    txtFS.Seek(nowTxtInfo.Address, SeekOrigin.Begin); //定位在需要更新的内容起始处

                    // Up to 200 bytes are read; the text before the first CR byte is kept, with
                    // each byte turned into one char.
                    lineArr = (txtBR.ReadBytes(200));
                }
                else
                {
                    lineFS.Seek(nowInfo.Address, SeekOrigin.Begin); //定位在需要更新的内容起始处

                    lineArr = (lineBR.ReadBytes(200));
                }

                //定位到"\r\n"
                string lineStr = "";

                int i = 0;
                while (i < lineArr.Length && lineArr[i] != 13)
                    lineStr += (char)lineArr[i++];

                returnID++;

                string[] partStrs = lineStr.Split(',');

                // The output always carries the point number from the point file.
                partStrs[0] = nowInfo.PointIndex.ToString();

                if (nowInfo.TxtIndex >= 0)
                {
                    // Fields 3 and 4 of a text record end in a hemisphere letter, which is
                    // dropped; the value is negated unless the letter is N (or E), e.g. 12.5S
                    // becomes -12.5.
                    partStrs[3] = partStrs[3].Trim(' ');
                    string lastChar1 = partStrs[3].Substring(partStrs[3].Length - 1);
                    partStrs[3] = partStrs[3].Remove(partStrs[3].Length - 1);
                    if (lastChar1 != "N")
                        partStrs[3] = "-" + partStrs[3];

                    partStrs[4] = partStrs[4].Trim(' ');
                    string lastChar2 = partStrs[4].Substring(partStrs[4].Length - 1);
                    partStrs[4] = partStrs[4].Remove(partStrs[4].Length - 1);
                    if (lastChar2 != "E")
                        partStrs[4] = "-" + partStrs[4];
                }

                string reStr = "";
                foreach (string eachStr in partStrs)
                    reStr += eachStr.Trim(' ') + ",";

                return reStr;
            }
            else
            {
                // Past the last point, the cursor resets and the point file closes, so the next
                // call starts again from the first point.
                returnID = 0;

                lineBR.Close();
                lineFS.Close();
                return "";
            }
        }

        public void Save(string savePath)
        {
            FileStream saveFS;
            // The file is named combine plus the point and text file base names with .pnezd; an
            // empty savePath puts it in the point file's directory.
            if (savePath == "")
                saveFS = new FileStream(Path.GetDirectoryName(lineFS.Name) + "\\combine" + 
                    Path.GetFileNameWithoutExtension(lineFS.Name) + 
                    Path.GetFileNameWithoutExtension(txtFilePath) + ".pnezd", FileMode.Create, FileAccess.Write);
            else
                saveFS = new FileStream(savePath + "\\combine" + 
                    Path.GetFileNameWithoutExtension(lineFS.Name) + 
                    Path.GetFileNameWithoutExtension(txtFilePath) + ".pnezd", FileMode.Create, FileAccess.Write);

            StreamWriter saveSW = new StreamWriter(saveFS);

            saveSW.Write(fileHead);
            string tempLine = "";
            // Writing starts from the current cursor, so only a fresh cursor yields every point;
            // each line keeps its first nine fields, which must exist, and Trim(',') drops the
            // trailing comma.
            while ((tempLine = GetNextCoord()) != "")
            {
                string[] tempStrs = tempLine.Split(',');
                tempLine = "";
                for (int i = 0; i < 9; i++)
                    tempLine += tempStrs[i] + ",";
                saveSW.WriteLine(tempLine.Trim(','));
            }

            saveSW.Close();
            saveFS.Close();
        }
    }
}
