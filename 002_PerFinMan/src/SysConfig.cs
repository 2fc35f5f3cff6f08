/*
 * Gives the whole program one shared instance, built once by the static initializer, whose DB
 * property holds the single dbAF object that every caller reaches through Instance.DB.
 */
namespace PerFinMan
{
    /// <summary>
    /// 系统配置：全程序共用一个数据操作对象
    /// </summary>
    public class SysConfig
    {
        private static readonly SysConfig instance = new SysConfig();

        private SysConfig()
        {
            DB = new dbAF();
        }

        public static SysConfig Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// 数据操作对象
        /// </summary>
        public dbAF DB { get; private set; }
    }
}
