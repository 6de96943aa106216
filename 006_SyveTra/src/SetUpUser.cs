namespace SyveTra
{
    /// <summary>
    /// 安装用户
    /// </summary>
    public enum SetUpUser : byte
    {
        /// <summary>
        /// 默认
        /// </summary>
        SyveTra = 1,

        /// <summary>
        /// Values start at 1, so a default SetUpUser (0) matches no named edition.
        /// </summary>
        DORTERIO = 2,

        LORDALIO = 3,

        BeldaVan = 4,

        ObriLor = 5,

        BJLanbeVo = 6,

        LordeRia = 7,

        VelveFen = 8,

        WHLQ = 9,

        /// <summary>
        /// 同 WHLQ（主窗口的版本菜单用此名）
        /// </summary>
        OBBEVIA = WHLQ
    }
}
