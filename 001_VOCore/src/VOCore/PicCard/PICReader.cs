/*
 * Drives an ID-card reader through native sdtapi.dll calls and decodes the card photo through
 * wltrs.dll. GetDataFromUsbPICReader sets the USB port and runs the steps in a fixed order: read
 * the security module ID, find a card, select it, read the text and photo blocks, then decode the
 * photo to a bitmap. It stops at the first step whose status is not the expected one. The steps
 * share instance buffers: byManaID passes from the find call to the select call, and byPHMsg,
 * filled by the read, is what DecodeImg writes out. Text fields come back in a PidCardInfStruct.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace VOCore.PicCard
{
    /// <summary>
    /// Keeps all reader state in instance fields, so one instance reuses the same buffers across
    /// reads. The per-field byte arrays (byName and the rest) keep the last successfully read
    /// card's bytes until the next successful read overwrites them.
    /// </summary>
    public class ICardHardwareIO
    {

        #region 动态链接库函数声明

        /// <summary>
        /// 函数功　能：获取当前串口波特率
        /// 初始化说明：此函数只对串口设备有效
        /// 函数参数说明：
        ///     "_iPortNo"表示串口端口号设置，[1-N]用于指示串口端口号，当采用USB接口类型时该值为“SDT_USB”；
        ///     "puiBaudRate"用于返回当前波特率
        /// </summary>
        [DllImport("sdtapi.dll")]
        private static extern Int32 SDT_GetCOMBaud(
                                                int iPort,
                                                ref uint puiBaudRate
                                                );

        /// <summary>
        /// 函数功　能：设置当前串口波特率
        /// 初始化说明：此函数只对串口设备有效
        /// 函数参数说明：
        ///     "_iPortNo"表示串口端口号设置，[1-N]用于指示串口端口号，当采用USB接口类型时该值为“SDT_USB”
        ///     "uiCurrBaud"表示当前波特率，
        ///     "uiSetBaud"表示要设置的波特率，可选值有9600， 19200， 38400， 57600，115200
        /// </summary>
        [DllImport("sdtapi.dll")]
        private static extern Int32 SDT_SetCOMBaud(
                                                int iPort,
                                                uint uiCurrBaud,
                                                uint uiSetBaud
                                                );

        /// <summary>
        /// 函数功　能：获取安全模块标识的ASCII码表形式
        /// 程序初始化动作：需先调用SDT_OpenPort函数初始化端口
        /// 函数参数说明：
        ///     "_iPortNo"表示串口端口号设置，[1-N]用于指示串口端口号，当采用USB接口类型时该值为“SDT_USB”
        ///     "pcSAMID"表示返回的安全模块标识值
        ///     "iIfOpen"表示SAMID的来源 iIfOpen＝1时，SAMID从安全模块中获得 iIfOpen＝0时，SAMID从SAMPath内容中获得
        /// </summary>
        [DllImport("sdtapi.dll")]
        private static extern Int32 SDT_GetSAMIDToStr(
                                                int iPort,
                                                StringBuilder pcSAMID,
                                                int iIfOpen
                                                );

        /// <summary>
        /// 函数功　能：寻找安全模块PID存放管理者ID
        /// 初始化动作：需先调用SDT_OpenPort函数初始化安全模块端口
        /// 函数参数说明：
        ///     "iPort"表示串口端口号设置，[1-N]用于指示串口端口号，当采用USB接口类型时该值为“SDT_USB”
        ///     "pucManaInfo"用于返回的卡认证证书区管理信息，长度为4个字节
        ///     "iIfOpen"表示iPort是否已经初始化，已经初始化为1，未初始化为0
        /// 备　　注：该函数只适用于二代证阅读器的安全模块
        /// </summary>
        [DllImport("sdtapi.dll")]
        private static extern Int32 SDT_StartFindIDCard(
                                                int iPort,
                                                byte[] pucManaInfo,
                                                int iIfOpen
                                                );

        /// <summary>
        /// 函数功　能：证PID卡认证证书区管理信息
        /// 函数参数说明：
        ///     "_iPortNo"表示串口端口号设置，[1-N]用于指示串口端口号，当采用USB接口类型时该值为“SDT_USB”
        ///     "pucManaMsg"表示返回的卡认证证书区管理信息，长度为4个字节
        ///     "iIfOpen"表示iPort是否已经初始化，已经初始化为1，未初始化为0
        /// 备　　注：该函数只适用于二代证阅读器的安全模块
        /// </summary>
        [DllImport("sdtapi.dll")]
        private static extern Int32 SDT_SelectIDCard(
                                                int iPort,
                                                byte[] pucManaMsg,
                                                int iIfOpen
                                                );

        /// <summary>
        /// 函数功　能：读取PID卡基本信息
        /// 初始化动作：需先成功调用SDT_SelectIDCard函数
        /// 函数参数说明：
        ///     "_iPortNo"表示串口端口号设置，[1-N]用于指示串口端口号，当采用USB接口类型时该值为“SDT_USB”
        ///     "pucCHMsg"表示返回的文字信息，包括姓名、性别、民族、出生日期、住址、公民身份号码、签发机关、有效开始日期、有效截止日期等信息
        ///     "puiCHMsgLen"表示文字信息的实际返回长度
        ///     "pucPHMsg"表示返回的照片信息，长度为1024字节
        ///     "puiPHMsgLen"表示照片信息的实际返回长度
        ///     "iIfOpen"表示iPort是否已经初始化，已经初始化为1，未初始化为0
        /// </summary>
        [DllImport("sdtapi.dll")]
        private static extern Int32 SDT_ReadBaseMsg(
                                                int iPort,
                                                byte[] pucCHMsg,
                                                ref uint puiCHMsgLen,
                                                byte[] pucPHMsg,
                                                ref uint puiPHMsgLen,
                                                int iIfOpen
                                                );

        /// <summary>
        /// 函数功　能：读取PID卡指纹信息
        /// 初始化动作：需先成功调用SDT_SelectIDCard函数
        /// 函数参数说明：
        ///     "_iPortNo"表示串口端口号设置，[1-N]用于指示串口端口号，当采用USB接口类型时该值为“SDT_USB”
        ///     "pucCHMsg"表示返回的文字信息，长度为256字节，文字信息8项中的前7项
        ///     "puiCHMsgLen"表示文字信息的实际返回长度
        ///     "pucPHMsg"表示返回的照片信息，长度为1024字节
        ///     "puiPHMsgLen"表示照片信息的实际返回长度
        ///     "pucFPMsg"表示返回的指纹信息，长度为256字节
        ///     "puiFPMsgLen"表示返回的指纹信息实际长度
        ///     "iIfOpen"表示iPort是否已经初始化，已经初始化为1，未初始化为0
        /// </summary>
        [DllImport("sdtapi.dll")]
        private static extern Int32 SDT_ReadBaseFPMsg(
                                                    int iPort,
                                                    byte[] pucCHMsg,
                                                    ref uint puiCHMsgLen,
                                                    byte[] pucPHMsg,
                                                    ref uint puiPHMsgLen,
                                                    byte[] pucFPMsg,
                                                    ref uint puiFPMsgLen,
                                                    int iIfOpen
                                                    );

        /// <summary>
        /// 函数功　能：读取PID卡应用信息
        /// 初始化动作：需先成功调用SDT_SelectIDCard函数
        /// 函数参数说明：
        ///     "_iPortNo"表示串口端口号设置，[1-N]用于指示串口端口号，当采用USB接口类型时该值为“SDT_USB”
        ///     "pucAppMsg"表示返回的应用信息，长度为2048字节
        ///     "puiAppMsgLen"表示返回的应用信息实际长度
        ///     "iIfOpen"表示iPort是否已经初始化，已经初始化为1，未初始化为0
        /// </summary>
        [DllImport("sdtapi.dll")]
        private static extern Int32 SDT_ReadNewAppMsg(
                                                   int iPort,
                                                   Byte[] pucAppMsg,
                                                   ref uint puiAppMsgLen,
                                                   int iIfOpen
                                                   );

        /// <summary>
        /// 函数功　能：读取的PID卡解码并保存成位图模式
        /// 函数参数说明：
        ///     "pucphmsg"表示读取的PID卡照片信息文件路径
        ///     "intf"是否采用增强功能，1为增强
        /// </summary>
        [DllImport("wltrs.dll")]
        private static extern Int32 GetBmp(
                                       string pucphmsg,
                                       Int32 intf
                                       );


        #endregion 动态链接库函数声明

        #region API函数参数变量

        /// <summary>
        /// 存放卡认证证书区管理信息
        /// </summary>
        private byte[] byManaID = new byte[8];

        /// <summary>
        /// 表示端口是否已经初始化
        /// </summary>
        private int iIfOpen = 0; // nothing calls SDT_OpenPort, so each call opens the port itself

        /// <summary>
        /// 存放设备序列号
        /// </summary>
        private System.Text.StringBuilder strSAMID = new StringBuilder(65);

        /// <summary>
        /// 存放身份证姓名
        /// </summary>
        private byte[] byName = new byte[30];

        /// <summary>
        /// 存放身份证性别
        /// </summary>
        private byte[] bySex = new byte[2];

        /// <summary>
        /// 存放身份证民族
        /// </summary>
        private byte[] byRace = new byte[4];

        /// <summary>
        /// 存放身份证出生日期
        /// </summary>
        private byte[] byBirth = new byte[16];

        /// <summary>
        /// 存放身份证住址
        /// </summary>
        private byte[] byAddress = new byte[70];

        /// <summary>
        /// 存放身份证ID号
        /// </summary>
        private byte[] byID = new byte[36];

        /// <summary>
        /// 存放身份发证单位
        /// </summary>
        private byte[] byCompany = new byte[30];

        /// <summary>
        /// 存放身份证起始日期
        /// </summary>
        private byte[] byBeginDate = new byte[16];

        /// <summary>
        /// 存放身份证结束日期
        /// </summary>
        private byte[] byEndDate = new byte[16];

        /// <summary>
        /// 存放原始数据(文字信息)
        /// </summary>
        private byte[] byCHMsg = new byte[256 + 1];

        /// <summary>
        /// 存放照片原始数据(照片信息)
        /// </summary>
        private byte[] byPHMsg = new byte[1024 + 1];

        /// <summary>
        /// 存放当前使用的身份信息结构体
        /// </summary>
        private PidCardInfStruct currentPidCardInf;

        /// <summary>
        /// 身份证原始文字信息大小(文字信息)
        /// </summary>
        private uint uiCHMsgSize;

        /// <summary>
        /// 身份证原始照片信息大小(照片信息)
        /// </summary>
        private uint uiPHMsgSize;

        /// <summary>
        /// 串口通讯端口号
        /// </summary>
        private Int32 _iPortNo = -1;

        /// <summary>
        /// 串口通讯波特率
        /// </summary>
        private uint _iPortBaud;

        #endregion API函数参数变量

        #region USB接口类型

        /// <summary>
        /// 设置、获取端口号
        /// 函数参数说明：
        ///     [1-16]用于指示串口端口号，当采用USB接口类型时该值为1001
        /// </summary>
        public Int32 PortNo
        {
            // Returns the stored port, which is -1 until a valid value has been assigned.
            get
            {
                return _iPortNo;
            }
            set
            {
                // Only serial ports 1 to 16 and the USB value 1001 are accepted. Any other value
                // is ignored without error, so assigning 17 leaves the port at its previous value,
                // initially -1.
                if ((value >= 1 && value <= 16) || (value == 1001))
                {
                    _iPortNo = value;
                }
            }
        }

        /// <summary>
        /// 串口通讯波特率
        /// 取值范围有"9600", "19200", "38400", "57600","115200"
        /// </summary>
        public uint PortBaud
        {
            get
            {
                uint iNowBaud = 0;

                // The native query fills iNowBaud, but the getter returns the cached _iPortBaud.
                // That value stays 0 until the setter has completed successfully.
                Int32 ret = SDT_GetCOMBaud(_iPortNo, ref iNowBaud);
                return _iPortBaud;
            }

            set
            {
                // Baud changes apply only to serial ports. When the port is 1001 or still -1, the
                // setter does nothing and the cached rate stays unchanged.
                if (_iPortNo >= 1 && _iPortNo <= 16)
                {
                    uint iNowBaud = 0;

                    // The current rate is read first because SDT_SetCOMBaud takes both the current
                    // and the requested rate.
                    Int32 ret = SDT_GetCOMBaud(_iPortNo, ref iNowBaud);

                    // The code treats 144 as the success status here; any other status abandons
                    // the change and leaves _iPortBaud untouched.
                    if (144 != ret)
                    {
                        return;
                    }
                    ret = SDT_SetCOMBaud(_iPortNo, iNowBaud, value);
                    if (144 != ret)
                    {
                        return;
                    }

                    // The cache is updated only after both the query and the change returned 144,
                    // so it holds the last rate the reader accepted through this setter.
                    _iPortBaud = value;
                }
            }
        }

        /// <summary>
        /// 获取安全模块标识的ASCII码表形式
        /// 程序初始化动作：需先调用SDT_OpenPort函数初始化端口
        /// </summary>
        public Int32 GetSAMIDToStr()
        {
            // The SAM ID is written into strSAMID, whose capacity is 65. iIfOpen is always 0,
            // telling the reader to open the port for the call.
            return SDT_GetSAMIDToStr(_iPortNo, this.strSAMID, this.iIfOpen);
        }

        /// <summary>
        /// 寻找PID卡
        /// </summary>
        public Int32 StartFindIDCard()
        {
            // Fills the 8-byte byManaID buffer. The caller expects status 159 from this step
            // rather than the 144 used by the other steps.
            return SDT_StartFindIDCard(_iPortNo, this.byManaID, this.iIfOpen);
        }

        /// <summary>
        /// 选定PID卡
        /// </summary>
        public Int32 SelectIDCard()
        {
            // Passes the same byManaID buffer that StartFindIDCard filled, so this call belongs
            // after a find on the same instance.
            return SDT_SelectIDCard(_iPortNo, this.byManaID, this.iIfOpen);
        }

        /// <summary>
        /// 读PID卡基本信息
        /// 函数参数说明：infor表示返回的文字信息，包括姓名、性别、民族、出生日期、住址、公民身份号码、签发机关、有效开始日期、有效截止日期等信息
        /// </summary>
        public Int32 ReadPIDBaseMsg(ref PidCardInfStruct infor)
        {
            // Fills byCHMsg (257 bytes) and byPHMsg (1025 bytes) and reports the returned lengths
            // in uiCHMsgSize and uiPHMsgSize. Those lengths are not used when slicing below.
            Int32 ret = SDT_ReadBaseMsg(_iPortNo,
                byCHMsg, ref uiCHMsgSize,
                byPHMsg, ref uiPHMsgSize, this.iIfOpen);



            if (144 == ret)
            {
                // The text block is sliced at fixed offsets, each field starting where the
                // previous one ends: name 0–29, sex 30–31, nation 32–35, birth date 36–51, address
                // 52–121, ID number 122–157, issuer 158–187, start date 188–203 and end date
                // 204–219. Bytes from 220 onward are not read.
                Array.Copy(byCHMsg, 0, byName, 0, 30);
                Array.Copy(byCHMsg, 30, bySex, 0, 2);
                Array.Copy(byCHMsg, 32, byRace, 0, 4);
                Array.Copy(byCHMsg, 36, byBirth, 0, 16);
                Array.Copy(byCHMsg, 52, byAddress, 0, 70);
                Array.Copy(byCHMsg, 122, byID, 0, 36);
                Array.Copy(byCHMsg, 158, byCompany, 0, 30);
                Array.Copy(byCHMsg, 188, byBeginDate, 0, 16);
                Array.Copy(byCHMsg, 204, byEndDate, 0, 16);
            }

            // Bytes are decoded as UTF-16 little-endian at two bytes per character, so the 36-byte
            // ID slice gives 18 characters and the 2-byte sex slice gives one. Trim removes
            // whitespace padding but not NUL characters. On any status other than 144, every text
            // field becomes an empty string instead of the previous card's values.
            currentPidCardInf.IC_NO = 144 == ret ? Encoding.Unicode.GetString(byID).Trim() : "";
            currentPidCardInf.NAME = 144 == ret ? Encoding.Unicode.GetString(byName).Trim() : "";
            currentPidCardInf.SEX = 144 == ret ? Encoding.Unicode.GetString(bySex).Trim() : "";
            currentPidCardInf.NATION = 144 == ret ? Encoding.Unicode.GetString(byRace).Trim() : "";
            currentPidCardInf.BIRTHDAY = 144 == ret ? Encoding.Unicode.GetString(byBirth).Trim() : "";
            currentPidCardInf.ADDRESS = 144 == ret ? Encoding.Unicode.GetString(byAddress).Trim() : "";
            currentPidCardInf.DEPARTMENT = 144 == ret ? Encoding.Unicode.GetString(byCompany).Trim() : "";
            currentPidCardInf.STARTDATE = 144 == ret ? Encoding.Unicode.GetString(byBeginDate).Trim() : "";
            currentPidCardInf.ENDDATE = 144 == ret ? Encoding.Unicode.GetString(byEndDate).Trim() : "";

            // The struct is copied out to the caller. ID and NEWESTADDRESS are never assigned
            // here, so they carry whatever currentPidCardInf held: 0 and null on a new instance.
            infor = currentPidCardInf;
            return ret;
        }

        /// <summary>
        /// 将解码的信息通过所在路径进行图片输出
        /// </summary>
        public Int32 DecodeImg(string bmpfilepath)
        {
            // Starts at 1 but is set to 0 before any check. The result is therefore 0 when the
            // .wlt file is absent, and otherwise whatever GetBmp returns.
            Int32 intRetcode = 1;

            string bmpInoutFileFinal = bmpfilepath;
            string bmpInoutFilePrg = bmpInoutFileFinal;
            string bmpInoutpath;
            int intx = -1;
            int inty = -1;

            // Derives the .wlt and .bmp paths from the requested path. For C:\pics\face.jpg, the
            // last backslash is at 7 and the dot comes after it, giving C:\pics\face.wlt and
            // C:\pics\face.bmp. With no backslash, or no dot after the last one, the extensions
            // are appended instead, so face.jpg becomes face.jpg.wlt and face.jpg.bmp.
            intx = bmpInoutFileFinal.LastIndexOf('\\');
            inty = bmpInoutFileFinal.LastIndexOf('.');

            // bmp文件
            if (inty > intx && intx > -1)
            {
                bmpInoutpath = bmpInoutFileFinal.Substring(0, inty) + ".bmp";
                bmpInoutFileFinal = bmpInoutFileFinal.Substring(0, inty) + ".wlt";
            }
            else
            {
                bmpInoutpath = (bmpInoutFileFinal + ".bmp");
                bmpInoutFileFinal += ".wlt";
            }

            // 删除以前的文件
            File.Delete(bmpInoutFileFinal);

            // 把照片的原始数据写入.wlt文件
            FileStream writer = File.Open(bmpInoutFileFinal, FileMode.Append);
            // The whole 1025-byte photo buffer is written, regardless of uiPHMsgSize. The file was
            // deleted first and then opened for append, so it holds only this write.
            writer.Write(byPHMsg, 0, byPHMsg.Length);
            writer.Close();

            FileInfo fi = new FileInfo(bmpInoutFileFinal);

            intRetcode = 0;
            // GetBmp is called only when the .wlt file exists. Its result is returned unchanged
            // and mapped to status codes by GetDataFromUsbPICReader.
            if (fi.Exists)
            {
                intRetcode = GetBmp(bmpInoutFileFinal, 2);//第二个参数改为1，可以采用增强功能；增强功能默认禁用

                // bmpInoutFilePrg still holds the path as requested, before any extension change.
                FileInfo fileNew = new FileInfo(bmpInoutFilePrg);

                // When the requested name differs from the derived .bmp path, the bitmap found at
                // the .bmp path is moved onto the requested name. Any file already there is
                // deleted first, because File.Move fails on an existing destination. For
                // C:\pics\face.jpg, C:\pics\face.bmp ends up as C:\pics\face.jpg. If the request
                // already ended in .bmp, the two paths match and nothing moves.
                if ((bmpInoutFilePrg != bmpInoutpath) && File.Exists(bmpInoutpath))
                {
                    if (fileNew.Exists)
                    {
                        File.Delete(bmpInoutFilePrg);
                    }

                    File.Move(bmpInoutpath, bmpInoutFilePrg);
                }
            }

            return intRetcode;
        }


        /// <summary>
        /// 读取一个身份证的全部信息
        /// </summary>
        /// <param name="INF_From_PICReader">返回身份证身份信息结构体</param>
        /// <returns>成功0，操作失败返回状态消息代号</returns>
        public Int32 GetDataFromUsbPICReader(ref PidCardInfStruct INF_From_PICReader,string bmpfilepath)
        {
            // Returns 0 on success, 1 to 4 for the first failing reader step (module ID, find,
            // select, read), or 5 to 11 derived from the photo decode result.
            Int32 ret = 0;
            Int32 resultcode = 0;

            //USB口寻找身份证读卡器
            this.PortNo = 1001;
                               //可以通过安全模块的GetSAMIDToStr判断是否存在安全模块
            ret = GetSAMIDToStr();
            // A status other than 144 from the security module query ends the run with 1 before
            // any card access.
            if (ret != 144)
            {
                resultcode = 1;
                return resultcode;

            }
            //寻找PID卡
            ret = StartFindIDCard();
            // Card search is judged against 159, unlike the 144 expected from every other step.
            if (ret != 159)
            {
                resultcode = 2;
                return resultcode;
            }

            //选定PID卡
            ret = SelectIDCard();
            if (ret != 144)
            {
                resultcode = 3;
                return resultcode;
            }

            //读取文字信息和照片
            ret = ReadPIDBaseMsg(ref INF_From_PICReader);
            // When ReadPIDBaseMsg returns a status other than 144, it has already overwritten
            // INF_From_PICReader with empty text fields. The caller's struct is therefore cleared
            // whenever code 4 comes back.
            if (ret != 144)
            {
                resultcode = 4;
                return resultcode;
            }

            //解码照片并输出
            ret = DecodeImg(bmpfilepath);
            // Maps DecodeImg's result as follows: 1 becomes success 0, and 0 (including a missing
            // .wlt file) becomes 5. Values -1 through -6 become 6 through 11, so -3 gives 8. Any
            // other value also yields 0.
            switch (ret)
            {
                case 1:
                    resultcode = 0;
                    break;
                case 0:
                    resultcode = 5;
                    break;
                case -1:
                    resultcode = 6;
                    break;
                case -2:
                    resultcode = 7;
                    break;
                case -3:
                    resultcode = 8;
                    break;
                case -4:
                    resultcode = 9;
                    break;
                case -5:
                    resultcode = 10;
                    break;
                case -6:
                    resultcode = 11;
                    break;
                default:
                    resultcode = 0;
                    break;
            }

            return resultcode;
        }
        #endregion
    }//class

    /// <summary>
    /// 读二代证信息的结构体
    /// </summary>
    public struct PidCardInfStruct
    {
        /// <summary>
        /// A plain value type holding the decoded card text; assignment copies all eleven fields.
        /// </summary>
        private Int32 id;
        private string ic_no;
        private string name;
        private string sex;
        private string nation;
        private string birthday;
        private string address;
        private string department;
        private string starddate;
        private string enddate;
        private string newesaddress;

        /// <summary>
        /// Not filled by ICardHardwareIO; it stays 0 unless the caller sets it.
        /// </summary>
        public Int32 ID
        {
            get { return id; }
            set { id = value; }
        }

        public string IC_NO
        {
            get { return ic_no; }
            set { ic_no = value; }
        }

        public string NAME
        {
            get { return name; }
            set { name = value; }
        }

        public string SEX
        {
            get { return sex; }
            set { sex = value; }
        }

        public string NATION
        {
            get { return nation; }
            set { nation = value; }
        }

        public string BIRTHDAY
        {
            get { return birthday; }
            set { birthday = value; }
        }

        public string ADDRESS
        {
            get { return address; }
            set { address = value; }
        }

        public string DEPARTMENT
        {
            get { return department; }
            set { department = value; }
        }

        public string STARTDATE
        {
            get { return starddate; }
            set { starddate = value; }
        }

        public string ENDDATE
        {
            get { return enddate; }
            set { enddate = value; }
        }

        /// <summary>
        /// Not filled by ReadPIDBaseMsg; it stays null unless the caller sets it.
        /// </summary>
        public string NEWESTADDRESS
        {
            get { return newesaddress; }
            set { newesaddress = value; }
        }
    }


}//ns
