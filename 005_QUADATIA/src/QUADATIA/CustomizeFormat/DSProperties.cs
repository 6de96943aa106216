/*
 * Holds one record of 26 public string fields, with a copy constructor and a field-by-field
 * equality check. Both the copy constructor and IsEquars name every field by hand, so a field
 * added here must be added to both or copies and comparisons will silently ignore it.
 */
namespace QUADATIA.CustomizeFormat
{
    class DSProperties
    {
        /// <summary>
        /// Every field starts as an empty string, so two freshly constructed instances compare
        /// equal under IsEquars.
        /// </summary>
        public string JSJDM = "",
          NSRMC = "",
          FRDB = "",
          TDQDSJ = "",
          DJZCLXDM = "",
          DJZCLX = "",
          SWRYDM = "",
          SWRYMC = "",
          HYMLDM = "",
          HYML = "",
          SWJGDM = "",
          TDZH = "",
          SWJGMC = "",
          TDZLD = "",
          DSJCLRY = "",
          NSRYQZ = "";
        /// <summary>
        /// These values are stored and compared as text, not numbers, so "1.0" and "1" count as
        /// different.
        /// </summary>
        public string SDZYTDMJ = "", YSTDMJ = "", MSTDMJ = "", NYMSE = "", SSDDDJDM = "", SSDDDJ = "", SWBMDM = "", SWBMMC = "", DWSE = "", NYNSE = "";
        public DSProperties()
        {
        }

        /// <summary>
        /// Copies each field from newPro; a null argument throws NullReferenceException at the
        /// first read.
        /// </summary>
        public DSProperties(DSProperties newPro)
        {
            this.DJZCLX = newPro.DJZCLX;
            this.DJZCLXDM = newPro.DJZCLXDM;
            this.DSJCLRY = newPro.DSJCLRY;
            this.DWSE = newPro.DWSE;
            this.FRDB = newPro.FRDB;
            this.HYML = newPro.HYML;
            this.HYMLDM = newPro.HYMLDM;
            this.JSJDM = newPro.JSJDM;
            this.MSTDMJ = newPro.MSTDMJ;
            this.NSRMC = newPro.NSRMC;
            this.NSRYQZ = newPro.NSRYQZ;
            this.NYNSE = newPro.NYNSE;
            this.SDZYTDMJ = newPro.SDZYTDMJ;
            this.SSDDDJ = newPro.SSDDDJ;
            this.SSDDDJDM = newPro.SSDDDJDM;
            this.SWJGDM = newPro.SWJGDM;
            this.SWJGMC = newPro.SWJGMC;
            this.TDQDSJ = newPro.TDQDSJ;
            this.TDZH = newPro.TDZH;
            this.TDZLD = newPro.TDZLD;
            this.YSTDMJ = newPro.YSTDMJ;
            this.NYMSE = newPro.NYMSE;
            this.SWBMDM = newPro.SWBMDM;
            this.SWBMMC = newPro.SWBMMC;
            this.SWRYDM = newPro.SWRYDM;
            this.SWRYMC = newPro.SWRYMC;
        }

        /// <summary>
        /// 是否相同
        /// </summary>
        /// <param name="otherDSP"></param>
        /// <returns></returns>
        public bool IsEquars(DSProperties otherDSP)
        {
            // String != compares by ordinal value and is case-sensitive, so "abc" versus "ABC"
            // returns false. The chain stops at the first differing field, and a null otherDSP
            // throws rather than returning false.
            if (this.DJZCLX != otherDSP.DJZCLX || this.DJZCLXDM != otherDSP.DJZCLXDM || this.DSJCLRY != otherDSP.DSJCLRY ||
               this.DWSE != otherDSP.DWSE || this.FRDB != otherDSP.FRDB || this.HYML != otherDSP.HYML ||
               this.HYMLDM != otherDSP.HYMLDM || this.JSJDM != otherDSP.JSJDM || this.MSTDMJ != otherDSP.MSTDMJ ||
               this.NSRMC != otherDSP.NSRMC || this.NSRYQZ != otherDSP.NSRYQZ || this.NYNSE != otherDSP.NYNSE ||
               this.SDZYTDMJ != otherDSP.SDZYTDMJ || this.SSDDDJ != otherDSP.SSDDDJ || this.SSDDDJDM != otherDSP.SSDDDJDM ||
                this.SWJGDM != otherDSP.SWJGDM || this.SWJGMC != otherDSP.SWJGMC || this.TDQDSJ != otherDSP.TDQDSJ ||
               this.TDZH != otherDSP.TDZH || this.TDZLD != otherDSP.TDZLD || this.YSTDMJ != otherDSP.YSTDMJ ||
               this.NYMSE != otherDSP.NYMSE || this.SWBMDM != otherDSP.SWBMDM || this.SWBMMC != otherDSP.SWBMMC ||
               this.SWRYDM != otherDSP.SWRYDM || this.SWRYMC != otherDSP.SWRYMC)
            {
                return false;
            }
            return true;
        }
    }
}
