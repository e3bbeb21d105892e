namespace SolnoLor.Business.DTO.Dialogs
{
    /// <summary>
    /// Fields read from an ID card. All values are kept as the strings the reader returned,
    /// including the expiry date.
    /// </summary>
    public class ReadPersonInfoByIdCardDTO
    {
        /// <summary>
        /// 姓名
        /// </summary>
        public string holder_name { get; set; }

        /// <summary>
        /// 证件号码
        /// </summary>
        public string certificate_id { get; set; }

        /// <summary>
        /// 住址
        /// </summary>
        public string holder_Address { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public string holder_Sex { get; set; }

        /// <summary>
        /// 民族
        /// </summary>
        public string holder_Nation { get; set; }

        /// <summary>
        /// 签发机关
        /// </summary>
        public string holder_Department { get; set; }

        /// <summary>
        /// 有效期
        /// </summary>
        public string expiry_date { get; set; }
    }
}
