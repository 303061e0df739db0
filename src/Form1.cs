using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.IO;
using CaxaInfolib;
using CaxaCappInfolib;
using DraftInfolib;


namespace websign
{
    /// <summary>
    /// 本地调试适用于工艺文件的工具。
    /// 可对EXB文件和CAPP文件进行自动签名。
    /// </summary>
    public partial class Form1 : Form
    {
        #region 类属性
        //用于记录日志
        public static string logDir;
        /// <summary>
        /// Win32 ShellExecute from shell32; the strings are passed as StringBuilder, and FsShowCmd
        /// is the window show mode.
        /// </summary>
        [DllImport("shell32.dll ", EntryPoint = "ShellExecute")]
        public static extern int ShellExecute(IntPtr hwnd, StringBuilder lpszOp, StringBuilder lpszFile, StringBuilder lpszParams, StringBuilder lpszDir, int FsShowCmd);
        string strs="";
        /// <summary>
        /// Only builds the controls laid out by InitializeComponent; s is not read here.
        /// </summary>
        public Form1(String[] s)
        {
            InitializeComponent();
        }
        #region 签名
        /// <summary>
        /// Lets the user pick one file. The signing data comes from a sidecar XML file whose name
        /// is the picked path with ".xml" added.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Multiselect = false;//该值确定是否可以选择多个文件  
            openFileDialog.Title = "选择文件";
            openFileDialog.Filter = "所有文件(*.*)|*.*";
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string filePath = openFileDialog.FileName;
                // For example, "D:\p\a.exb" gives "D:\p\a.exb.xml".
                string xmlPath = filePath + ".xml";
                
                // This has to run before EBSignFile, because logwrite combines logDir with the log
                // file name.
                logDir = Path.GetDirectoryName(filePath);
                // Gives null, not an empty list, when the XML file does not exist.
                List<ObjectInfo> objs = GetXmlInfo(xmlPath);
                EBSignFile(filePath, objs);
            }

           
        }

        //签名CAPP创建工艺卡片
        private void capp_Click(object sender, EventArgs e)
        {
            // A CAPPInfo object is created and then used only through its ICAPPXmlInfo interface.
            CaxaCappInfolib.ICAPPXmlInfo CappCard = null;
            CaxaCappInfolib.ICAPPInfo m_CappCard = new CaxaCappInfolib.CAPPInfo();
            CappCard = (CaxaCappInfolib.ICAPPXmlInfo)m_CappCard;
            // "审核日期,1" splits into the field name "审核日期" and page number 1. The text sent is the
            // field name, then "^", then the value.
            String str = "审核日期,1";
            String[] str1 = str.Split(',');
            String str2 = str1[0];
            int pageNo = Convert.ToInt32(str1[1]);
            String fileStr = "呜啦啦啦";
            String fileStr1 = str2 + "^" + fileStr;
            // The card file must be open before the write calls, and CloseFile ends the session.
            CappCard.OpenFile("c:\\s.cxp","");
            CappCard.WriteTxtInfoToCard("", fileStr1, pageNo);
            // Puts the image at the "审核" field on the same page as the text.
            CappCard.WriteImgToCard("c:\\ca.jpg", "", "审核", pageNo, 0, 1);
            CappCard.CloseFile();

        }
        #endregion

        /// <summary>
        /// Reads one ObjectInfo for each matching XML element, in document order. If the file does
        /// not exist it returns null. If the file does not load, the exception from doc.Load
        /// reaches the caller.
        /// </summary>
        private static List<ObjectInfo> GetXmlInfo(string XMLPath)
        {
            if (!File.Exists(XMLPath))
            {
                return null;
            }
            List<ObjectInfo> objs = new List<ObjectInfo>();
            XmlDocument doc = new XmlDocument();
            doc.Load(XMLPath);
            // Selects the item children of a root Items element, but only those that carry an m_id
            // attribute.
            XmlNodeList nodes = doc.SelectNodes("Items/item[@m_id]");
            if (nodes != null)
            {
                foreach (XmlNode node in nodes)
                {
                    // Every selected item must also carry the other seven attributes read below. A
                    // missing one makes Attributes[...] null, and then .Value throws.
                    string SIGDOC_NAME = node.Attributes["m_id"].Value;
                    string SIGDOC_NAMELOCATION = node.Attributes["m_Namelocation"].Value;
                    string SIGDOC_NAMECONTENT = node.Attributes["m_SignContent"].Value;
                    string SIGDOC_NAMEFONT = node.Attributes["m_Font"].Value;
                    string SIGDOC_PICFILEID = node.Attributes["m_PictureFileID"].Value;
                    // The picture style is not read from the XML; it is always empty.
                    string SIGDOC_PICSTYLE = "";
                    string SIGDOC_TIMELOCATION = node.Attributes["m_Tamelocation"].Value;
                    string SIGDOC_CREATIONDATE = node.Attributes["m_Creationdate"].Value;
                    string SIGDOC_FMT = node.Attributes["m_format"].Value;
                    objs.Add(new ObjectInfo(SIGDOC_NAME, SIGDOC_NAMELOCATION, SIGDOC_NAMECONTENT, SIGDOC_NAMEFONT,
                        SIGDOC_PICFILEID, SIGDOC_PICSTYLE, SIGDOC_TIMELOCATION, SIGDOC_CREATIONDATE, SIGDOC_FMT));
                }
            }
            return objs;
        }

        #region 类定义
        /// <summary>
        /// Holds the nine string values of one signing item, with one property per XML attribute
        /// that was read.
        /// </summary>
        private class ObjectInfo
        {
            #region 对象属性
            private string _SIGDOC_NAME;

            public string SIGDOC_NAME
            {
                get { return _SIGDOC_NAME; }
                set { _SIGDOC_NAME = value; }
            }

            private string _SIGDOC_NAMELOCATION;

            public string SIGDOC_NAMELOCATION
            {
                get { return _SIGDOC_NAMELOCATION; }
                set { _SIGDOC_NAMELOCATION = value; }
            }

            private string _SIGDOC_NAMECONTENT;

            public string SIGDOC_NAMECONTENT
            {
                get { return _SIGDOC_NAMECONTENT; }
                set { _SIGDOC_NAMECONTENT = value; }
            }

            private string _SIGDOC_NAMEFONT;

            public string SIGDOC_NAMEFONT
            {
                get { return _SIGDOC_NAMEFONT; }
                set { _SIGDOC_NAMEFONT = value; }
            }

            private string _SIGDOC_PICFILEID;

            public string SIGDOC_PICFILEID
            {
                get { return _SIGDOC_PICFILEID; }
                set { _SIGDOC_PICFILEID = value; }
            }

            private string _SIGDOC_PICSTYLE;

            public string SIGDOC_PICSTYLE
            {
                get { return _SIGDOC_PICSTYLE; }
                set { _SIGDOC_PICSTYLE = value; }
            }

            private string _SIGDOC_TIMELOCATION;

            public string SIGDOC_TIMELOCATION
            {
                get { return _SIGDOC_TIMELOCATION; }
                set { _SIGDOC_TIMELOCATION = value; }
            }

            private string _SIGDOC_CREATIONDATE;

            public string SIGDOC_CREATIONDATE
            {
                get { return _SIGDOC_CREATIONDATE; }
                set { _SIGDOC_CREATIONDATE = value; }
            }
            private string _SIGDOC_FMT;
            public string SIGDOC_FMT
            {
                get { return _SIGDOC_FMT; }
                set { _SIGDOC_FMT = value; }
            }
            #endregion 对象属性

            public ObjectInfo(string sigdoc_name, string sigdoc_namelocation, string sigdoc_namecontent, string sigdoc_namefont,
                string sigdoc_picfileid, string sigdoc_picstyle, string sigdoc_timelocation, string sigdoc_creationdate, string sigdoc_fmt)
            {
                SIGDOC_NAME = sigdoc_name;
                SIGDOC_NAMELOCATION = sigdoc_namelocation;
                SIGDOC_NAMECONTENT = sigdoc_namecontent;
                SIGDOC_NAMEFONT = sigdoc_namefont;
                SIGDOC_PICFILEID = sigdoc_picfileid;
                SIGDOC_PICSTYLE = sigdoc_picstyle;
                SIGDOC_TIMELOCATION = sigdoc_timelocation;
                SIGDOC_CREATIONDATE = sigdoc_creationdate;
                SIGDOC_FMT = sigdoc_fmt;

            }
        }
        #endregion


        /// <summary>
        /// Does the same open and version steps as EBSignFile, writes an empty value into the "设计"
        /// field, and saves over the same file. Errors are logged, so logDir must already be set.
        /// </summary>
        public void ebSigntest(string fileName)
        {
            CaxaInfolib.IEBInfo EBCard = new CaxaInfolib.EBInfo();
            try
            {
                if (File.Exists(fileName))
                {

                    if (!EBCard.OpenFile(fileName))
                    {
                        return;
                    }
                    EBCard.GetType();
                     CaxaInfolib.ICxDraftInfo CXDraftCard= (CaxaInfolib.ICxDraftInfo)EBCard;
                    CaxaInfolib.EXB_VER type;
                     CaxaInfolib.CX_EXB_VER version;
                    CXDraftCard.GetFileVersion(fileName, out version);
                    // File versions below EXB_4 are saved as EXB_2009; other versions are saved
                    // unchanged.
                    type =(CaxaInfolib. EXB_VER )version;
                    if (type < CaxaInfolib.EXB_VER.EXB_4)
                    {
                        type = CaxaInfolib.EXB_VER.EXB_2009;
                    }

                    EBCard.SetSimplexHeaderInfo("设计","");
                    EBCard.SaveAsExbFile(fileName, type);
                }
            }
            catch (Exception ex)
            {
                logwrite("错误:" + ex.Message);
            }

        }

        /// <summary>
        /// EB，自动签名
        /// </summary>
        /// <param name="fileName">EB文件路径</param>
        /// <param name="objs">Xml节点列表</param>
        private static bool EBSignFile(string fileName, List<ObjectInfo> objs)
        {
            // Holds the open result first, then each date write, and finally the save result.
            bool isOk = false;
            CaxaInfolib.IEBInfo EBCard = new CaxaInfolib.EBInfo();
            String fileStr="";
           

            try
            {
                if (File.Exists(fileName))
                {

                    isOk = EBCard.OpenFile(fileName);

                    logwrite("是否打开文件:" + isOk);
                    if (!isOk)
                    {
                        return isOk;
                    }
                     EBCard.GetType();
                     CaxaInfolib.ICxDraftInfo CXDraftCard = (CaxaInfolib.ICxDraftInfo)EBCard;
                    CaxaInfolib.EXB_VER type;
                    CaxaInfolib.CX_EXB_VER version;
                    CXDraftCard.GetFileVersion(fileName, out version);

                    type = (CaxaInfolib.EXB_VER)version;
                    // The saved version comes from the file's own version, and anything older than
                    // EXB_4 is raised to EXB_2009.
                    if (type < CaxaInfolib.EXB_VER.EXB_4)
                    {
                        type = CaxaInfolib.EXB_VER.EXB_2009;
                    }


                    // For each record this makes two header writes: the signature at the name
                    // location, then the date at the time location.
                    foreach (ObjectInfo obj in objs)
                    {
                        String SIGDOC_NAMELOCATION = obj.SIGDOC_NAMELOCATION;
                        String SIGDOC_TIMELOCATION = obj.SIGDOC_TIMELOCATION;
                        String SIGDOC_CREATIONDATE = obj.SIGDOC_CREATIONDATE;
                        String SIGDOC_PICFILEID = obj.SIGDOC_PICFILEID;

                        // A format of 2 places the image file named by SIGDOC_PICFILEID at the
                        // name field. Any other number writes styled text. A null format converts
                        // to 0, and text that is not numeric throws a FormatException, which is
                        // caught and logged below.
                        if (Convert.ToInt32(obj.SIGDOC_FMT) == 2)
                        {
                            EBCard.SetImageOnHeader(SIGDOC_PICFILEID,SIGDOC_NAMELOCATION,0,true);
                        }
                        else
                        {
                            String SIGDOC_NAMEFONT = obj.SIGDOC_NAMEFONT;
                            String SIGDOC_NAMECONTENT = obj.SIGDOC_NAMECONTENT;
                            // The doubled braces are literal braces. Font "F" and content "ABC"
                            // give "{\fF|b0|i0;\f^F|b0|i0;ABC}".
                            fileStr = string.Format(@"{{\f{0}|b0|i0;\f^{1}|b0|i0;{2}}}", SIGDOC_NAMEFONT, SIGDOC_NAMEFONT, SIGDOC_NAMECONTENT);
                            
                            EBCard.SetSimplexHeaderInfo(SIGDOC_NAMELOCATION, fileStr);
                        }
                        // The date is written no matter which branch ran. Only this result is
                        // logged for each record.
                        isOk = EBCard.SetSimplexHeaderInfo(SIGDOC_TIMELOCATION, SIGDOC_CREATIONDATE);
                        logwrite("是否签名进去:" + isOk);
                        
                    }
                    // Overwrites the original path, using the version chosen above.
                    isOk = EBCard.SaveAsExbFile(fileName, type);
                }
            }
            catch (Exception ex)
            {
                logwrite("错误:" + ex.Message);
            }
            // The result is false when the file does not exist or does not open or an exception
            // occurred, otherwise it is the result of the save.
            return isOk;
        }

        /// <summary>
        /// 日志记录
        /// </summary>
        /// <param name="msg"></param>
        public static void logwrite(string msg)
        {
            StreamWriter sw;
            // AppendText creates signLog.txt if it is absent. Each call opens the file, writes one
            // line and closes it again.
            sw = File.AppendText(System.IO.Path.Combine(logDir, "signLog.txt"));
            // The line holds only the time of day, as in "14:05:09:是否打开文件:True".
            sw.WriteLine(DateTime.Now.ToString("HH:mm:ss") + ":" + msg); // 写要写入的内容
            sw.Close();
        }
        #endregion

        /// <summary>
        /// Works against fixed paths: it opens a DWG file, shows its header text, writes a date and
        /// an image into six signature fields, and saves a copy as a 2010 DWG.
        /// </summary>
        private void cad_Click(object sender, EventArgs e)
        {
            bool b = false;
            bool c = false;
            bool d = false;
            String fileStr = "";
            String filePath = "1.2.1231231.1231231.12312312.exb";
            // Drops the last extension, so the example path becomes
            // "1.2.1231231.1231231.12312312".
            fileStr = filePath.Substring(0, filePath.LastIndexOf("."));
            CaxaInfolib.IDWGInfo DwgCard = new CaxaInfolib.DWGInfo();
            ICAPPXmlInfo CAPPCard = null;
            CAPPInfo card = new CAPPInfo();

            CAPPCard = (ICAPPXmlInfo)card;
            CaxaInfolib.ICxDwgInfo CAXDWGCard;
            DraftInfolib.ICxDwgInfo CdCard = new DraftInfolib.CxDwgInfo();
            CAXDWGCard = (CaxaInfolib.ICxDwgInfo)CdCard;
            // A failure to set the block template file is ignored, so the open and the writes
            // below still run.
            try
            {
                DwgCard.SetBlockTmplFile("D:\\aaaa\\BlockTemplateFile.txt");
            }
            catch (Exception)
            {
            }
            DraftInfolib.ICxDraftInfo Draft = new DraftInfolib.CxDraftInfo();
            Draft.SetAssignShapeFile(false);
            
           b= DwgCard.OpenFile("D:\\aaaa\\SR1103.dwg");
            DwgCard.GetType();
            int iCount;
            String headerInfo;
            // iCount and headerInfo come back from the open drawing and are shown in textBox3 and
            // in the final message.
            DwgCard.GetHeaderInfo(out iCount, out headerInfo);
            textBox3.Text = headerInfo;
            String strDate = "10-23";
            // Each value of i from 0 to 5 selects one role. The date goes to "<role>日期", and
            // c:\0.bmp goes to the role field itself.
            for (int i = 0; i < 6; i++)
            {
                switch (i)
                {
                    case 1:
                        c = DwgCard.SetSimplexHeaderInfo("设计日期", strDate);
                        DwgCard.SetImageOnHeader("c:\\0.bmp", "设计", 0, false);
                        break;
                    case 2:
                        c = DwgCard.SetSimplexHeaderInfo("审核日期", strDate);
                        DwgCard.SetImageOnHeader("c:\\0.bmp", "审核", 0, false);
                        break;
                    case 3:
                        c = DwgCard.SetSimplexHeaderInfo("会签日期", strDate);
                        DwgCard.SetImageOnHeader("c:\\0.bmp", "会签", 0, false);
                        break;
                    // This case targets the same "审核" fields as case 2.
                    case 4:
                        c = DwgCard.SetSimplexHeaderInfo("审核日期", strDate);
                        DwgCard.SetImageOnHeader("c:\\0.bmp", "审核", 0, false);
                        break;
                    case 5:
                        c = DwgCard.SetSimplexHeaderInfo("批准日期", strDate);
                        DwgCard.SetImageOnHeader("c:\\0.bmp", "批准", 0, false);
                        break;
                    case 0:
                        c = DwgCard.SetSimplexHeaderInfo("标审日期", strDate);
                        DwgCard.SetImageOnHeader("c:\\0.bmp", "标审", 0, false);
                        break;
                    

                }
            }
            // Saves to a separate file, so the source drawing is not overwritten. d holds the
            // result.
            d = DwgCard.SaveAsDwgDxfFile("c:\\test13.dwg", CaxaInfolib.CX_DWG_VER.DWGDXF_VER_2010, false, false, false);

            // c shows only the last date write, which is "批准日期" from case 5.
            String str = "hr打开文件:" + b+"\nhr1文字签名:" + c +"\n"+iCount+"\n"+headerInfo ;

            MessageBox.Show(str);

        }
    }
}
